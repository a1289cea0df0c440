/*
 * Plays a story prefab under the scene's "Story" object and steps through it. Initialize hides the
 * "NextHint" object, routes subtitle text and font lookups to the story localization, and loads
 * either a fixed prefab or the asset named StoryName. SetupStoryObject links the prefab's
 * StoryBinderComponent back here, so an animation end reveals the hint and the story end sets
 * IsStoryFinished. NextStep then either advances the animator's StoryIndex or leaves for GamePlay
 * or the result page.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class StorySystem : MonoBehaviour 
	{
		#region Singleton
		private static StorySystem m_Instance;
		private StorySystem(){}
		static StorySystem() { }
		public static StorySystem Instance
		{
			get 
			{
				if (m_Instance == null) 
				{
					GameObject singleton = new GameObject ( "StorySystem" );
					m_Instance = singleton.AddComponent<StorySystem>();
					ManagerList.Instance.AddInToList(singleton);
					DontDestroyOnLoad(singleton);
				}

				return m_Instance;
			}
		}
		#endregion
		/// <summary>
		/// Chooses where LoadNextScene goes: true loads the GamePlay scene, false shows the result
		/// page.
		/// </summary>
		public bool IsStoryBeforeGamePlay = true;
		public string StoryName = string.Empty;
		public bool IsStoryFinished = false;
		protected int m_StoryIndex = 0;
		protected GameObject m_NextObject = null;
		protected Animator m_Animator = null;



		/// <summary>
		/// True loads Prefabs/Story/Scene from Resources; false loads StoryName through
		/// ContentResLoadManager, so StoryName must be set before LoadStory runs.
		/// </summary>
		public bool IsStartFromStoryScene = true;
		protected GameObject m_StoryObject = null;

		private void OnAnimationFinished()
		{
			Instance.SetNextHintActive(true);
		}

		/// <summary>
		/// Also detaches the binder's handlers, so later events from the prefab no longer reach
		/// this object.
		/// </summary>
		private void OnStoryFinished()
		{
			Instance.IsStoryFinished = true;
			Instance.SetNextHintActive(true);
			if(m_StoryObject != null)
			{
				StoryBinderComponent sbc = m_StoryObject.GetComponent<StoryBinderComponent>();
				if(null != sbc)
				{
					sbc.OnAnimationFinishedHandler = null;
					sbc.OnStoryFinishedHandler = null;
				}
			}
		}
		
		public bool Initialize()
		{
			m_NextObject = GameObject.Find("NextHint");
			if(m_NextObject != null)
			{
				m_NextObject.SetActive(false);
			}

			//Initialize the subtitle 

			SimpleLocalizationComponent.FontKeyHandler = GetStoryFont;
			SimpleLocalizationComponent.TextKeyHandler = GetStoryString;  

			LoadStory();

			return true;
		}

		public void LoadStory ()
		{
			// Resets progress so that a reload replays the story from index 0.
			IsStoryFinished = false;
			m_StoryIndex = 0;

			//Load story Objects
			GameObject parentObject = GameObject.Find("Story");
			if(parentObject != null)
			{
				if(IsStartFromStoryScene)
				{
					m_StoryObject = GameObject.Instantiate(Resources.Load("Prefabs/Story/Scene")) as GameObject;
					if(m_StoryObject != null)
					{
						SetupStoryObject(parentObject);
					}
				}else
				{
					// Setup happens inside the callback, which may run after LoadStory returns, so
					// m_StoryObject can still be null right after this call.
					ContentResLoadManager.Instance.Load(StoryName,
					                                    (resource) =>
					                                    {
						m_StoryObject = (resource != null && resource.GetGameObject() != null) ? GameObject.Instantiate(resource.GetGameObject()) as GameObject : null;
						if(m_StoryObject != null)
						{
							SetupStoryObject(parentObject);
						}
					});
				}
			}
		}

		public void NextStep()
		{
			if(IsStoryFinished)
			{
				LoadNextScene();
			}else
			{
				PlayNextStoryScene();
			}
		}

		public void LoadNextScene()
		{
			if(IsStoryBeforeGamePlay)
			{
				Application.LoadLevel("GamePlay");
			}else
			{
				LevelControlComponent.ShowResultPage();
			}
		}
		
		public bool GetNextHintActiveState()
		{
			if(m_NextObject != null)
			{
				return m_NextObject.activeSelf;
			}
			return false;
		}
		
		public void SetNextHintActive(bool active)
		{
			if(m_NextObject != null)
			{
				m_NextObject.SetActive(active);
			}
		}
			
		protected void SetupStoryObject(GameObject parent)
		{
			if( parent != null && m_StoryObject != null )
			{
				StoryBinderComponent sbc = m_StoryObject.GetComponent<StoryBinderComponent>();
				if(null != sbc)
				{
					sbc.OnAnimationFinishedHandler = this.OnAnimationFinished;
					sbc.OnStoryFinishedHandler = this.OnStoryFinished;
				
					if(sbc.SubtitlesAsset != null)
					{
						SimpleLocalization.Instance.Deserialize(sbc.SubtitlesAsset.text);
					}
				}

				m_StoryObject.transform.SetParent( parent.transform ) ;
				m_StoryObject.transform.localScale = Vector3.one;
				m_StoryObject.transform.localPosition = Vector3.zero;

				RectTransform rt = m_StoryObject.GetComponent<RectTransform>();
				if( rt != null )
				{
					// A zero sizeDelta makes the rect equal to its anchor area, so a prefab with
					// stretched anchors fills the parent.
					rt.sizeDelta = Vector2.zero;
				}

				m_Animator = m_StoryObject.GetComponentInChildren<Animator>();
			}
		}
		
		protected void PlayNextStoryScene()
		{
			// The index is incremented before use, so the first NextStep after loading sets
			// StoryIndex to 1.
			m_StoryIndex++;
			if(m_Animator != null)
			{
				m_Animator.SetInteger("StoryIndex",m_StoryIndex);
			}
		}
		
		private string GetStoryString(string key)
		{
			return SimpleLocalization.Instance.GetStringByID(key);
		}
		
		private Font GetStoryFont(string key)
		{
			return SSFontManager.GetFont(key);
		}
	}
}
