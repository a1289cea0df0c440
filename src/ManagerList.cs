/*
 * Persistent root object for the game's manager singletons. The instance is taken from the scene
 * or created together with a back-key handler, and it survives scene loads. Other managers attach
 * their objects under it through AddInToList. Initialize starts the core systems once per process.
 * Pausing the app during a built, non-tutorial GamePlay level saves recovery data.
 */
using UnityEngine;
using System.Collections;
using GalriVo.Inverse.Utility;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class ManagerList : MonoBehaviour
	{
		private static ManagerList m_Instance;
		private ManagerList() {}

		public static ManagerList Instance 
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = FindObjectOfType(typeof(ManagerList)) as ManagerList;
					if (m_Instance == null)
					{
						GameObject managerObject = new GameObject("ManagerList");
						m_Instance = managerObject.AddComponent<ManagerList>();
						managerObject.AddComponent<BackKeyHandlerComponent>();
					}

					if (null != m_Instance)
					{
						DontDestroyOnLoad(m_Instance.gameObject);
					}
				}
				// Return the instance
				return m_Instance;
			}
		}

		public void Awake()
		{
			// Runs on the manager object, which lives for the whole session, so single-touch input
			// and the environment variable apply app-wide.
			Input.multiTouchEnabled = false;
			System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		}

		/// <summary>
		/// Static, so the once-only guard holds even if the ManagerList object is recreated.
		/// </summary>
		protected static bool m_HasInitialized = false;

		public void Initialize()
		{
			if (!m_HasInitialized)
			{
				StartCoroutine(LoadSystems());
				m_HasInitialized = true;
			}
		}

		/// <summary>
		/// Each Initialize call here runs synchronously inside StartCoroutine before the first
		/// yield, and the systems start in the listed order.
		/// </summary>
		IEnumerator LoadSystems()
		{
			TeamSystem.Instance.Initialize();

			BagSystem.Instance.Initialize();

			FriendSystem.Instance.Initialize();

			MailSystem.Instance.Initialize();

			LevelSystem.Instance.Initialize();

			WorldChallengeSystem.Instance.Initialize();

			DynamicLevelDifficultyStateSystem.Instance.Initialize();

			yield return (0);
		}

		public void AddInToList(GameObject childObject)
		{
			if (null != childObject && null != childObject.transform)
			{
				// Making the child part of this object's hierarchy lets it share the
				// DontDestroyOnLoad persistence of the root.
				childObject.transform.parent = gameObject.transform;
			}
		}

		public void OnApplicationPause(bool pauseState)
		{
			if (pauseState)
			{
				SerializeLevel();
			}
		}

		public void SerializeLevel()
		{
			// Recovery data is written only when every check passes: the GamePlay scene, a
			// LevelSceneFSM with a non-tutorial level, and a GameBuilder whose game has been
			// built. Any missing object skips the save.
			if (Application.loadedLevelName.Equals("GamePlay"))
			{
				GameObject fsm = GameObject.Find("LevelSceneFSM");
				
				if (null != fsm)
				{
					LevelControlComponent comp = fsm.GetComponent<LevelControlComponent>();
					if (null != comp && !comp.IsTutorialLevel())
					{
						GameObject gameBuilder = GameObject.Find("GameBuilder");
						
						if (null != gameBuilder)
						{
							GameBuilderComponent gbc = gameBuilder.GetComponent<GameBuilderComponent>();
							if (null != gbc && gbc.HasGameBuilt)
							{
								GameRecoveryManager.Instance.SerializeWhenEnteredLevel();
							}
						}
					}
				}
			}
		}
	}
}
