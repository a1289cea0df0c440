/*
 * Plays the power-up result screen for a hero: a success animation picked by success type, the
 * hero's Spine model loaded beside it, then an experience bar that fills level by level while the
 * level text counts up. InitPageContent reads the hero, the experience and a callback from the
 * page content, sets up the UI and starts FillExpAnimation. The coroutine's handle in m_AniRoutine
 * tells whether the sequence is still running. A click or the back key first sets m_Skip, which
 * the coroutine checks each frame to jump to the end; once the handle is cleared, the next click
 * pops the page. PageEnd runs the finish callback and lowers the frame rate raised on entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Spine;

namespace GalriVo.Inverse
{
	public class PowerUpAnimationPage : UIPage
	{
		public Image[]		Icons				= new Image[8];
		public Image		Fill				= null;
		public Text			AddExp				= null;
		public Text			CurLevel			= null;
		public Animator		PowerUpAnimator		= null;
		public GameObject	HeroPos				= null;
		public LocalizationComponent BonusText	= null;
		public Text			Multiple			= null;
		public Button		Click				= null;

		/// <summary>
		/// Callback passed in as page content item 3; invoked from PageEnd when the page closes.
		/// </summary>
		private System.Action   m_OnAnimationFinish	= null;
		private HeroInfo		m_Info				= null;
		/// <summary>
		/// Experience gained by this power-up, not the hero's total; see InitPageContent.
		/// </summary>
		private int				m_TotalExp			= 0;
		/// <summary>
		/// 1, 2 or 3 select the normal, big or super success animation; any other value is treated
		/// as 1.
		/// </summary>
		private int				m_SuccessType		= 0;
		/// <summary>
		/// Handle of the running FillExpAnimation; null before it starts and after it ends, which
		/// IsAnimationFinish and OnButtonClick rely on.
		/// </summary>
		private Coroutine		m_AniRoutine		= null;
		/// <summary>
		/// Set by a click; makes FillExpAnimation jump each remaining step to its end state.
		/// </summary>
		private bool			m_Skip				= false;

		/// <summary>
		/// Full-path hashes, so they can be compared with AnimatorStateInfo.fullPathHash; each read
		/// hashes the string again.
		/// </summary>
		public int ANIMATION_SUCCESS1 { get { return Animator.StringToHash("Base Layer.PowerUpAnimation_01"); } }
		public int ANIMATION_SUCCESS2 { get { return Animator.StringToHash("Base Layer.PowerUpAnimation_02"); } }
		public int ANIMATION_SUCCESS3 { get { return Animator.StringToHash("Base Layer.PowerUpAnimation_03"); } }
		public int ANIMATION_LEVELUP  { get { return Animator.StringToHash("Base Layer.LevelUp"); } }

		public bool IsAnimationFinish { get { return m_AniRoutine == null; } }
	
		/// <summary>
		/// Expects at least five content items: the HeroInfo, the hero's experience after the
		/// power-up, the success type, a finish callback and a list of icon names. With fewer items
		/// nothing is set up and no coroutine starts.
		/// </summary>
		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

			// Raised here for the animation and set to 20 again in PageEnd.
			Application.targetFrameRate = 30;
			if (pageContent != null && pageContent.Count > 4)
			{
				m_Info				= pageContent[0] as HeroInfo;
				// The second item is the new experience total, so subtracting the hero's current
				// experience leaves the gain, e.g. 1500 - 1200 shows +300.
				m_TotalExp			= (int)pageContent[1] - (int)m_Info.CurrentExperience;
				m_SuccessType		= (int)pageContent[2];
				m_OnAnimationFinish	= pageContent[3] as System.Action;

				// Starts the bar at the hero's progress within the current level, worked as a
				// percentage and then scaled down: 450 of 1000 gives 45, then 0.45.
				Fill.fillAmount		= Mathf.Clamp01((float)(m_Info.CurrentLevelExperience * 100 / m_Info.NeedExperience) / 100);

				List<string> icons	= pageContent[4] as List<string>;
				if (icons != null)
				{
					// Slots past the end of the list or with an empty name are hidden; null slots
					// are skipped, and a missing list leaves every slot as it was.
					for (int i = 0; i < Icons.Length; ++i)
					{
						if (Icons[i] != null)
						{
							if (i < icons.Count && !String.IsNullOrEmpty(icons[i]))
							{
								Icons[i].gameObject.SetActive(true);
								ContentResLoadManager.Instance.LoadImage(icons[i], Icons[i], null);
							}
							else
							{
								Icons[i].gameObject.SetActive(false);
							}
						}
					}
				}
				
				AddExp.text			= string.Format("+{0}", m_TotalExp);
				CurLevel.text		= m_Info.Level.ToString();

				switch (m_SuccessType)
				{
				// Unknown success types fall through to the normal success case.
				default:
				case 1:
					PowerUpAnimator.Play(ANIMATION_SUCCESS1);
					if (BonusText != null)
					{
						BonusText.TextKey	= "id_powerupanimation_success";
					}

					if (Multiple != null)
					{
						Multiple.text = "X 1";
					}

					break;
				case 2:
					PowerUpAnimator.Play(ANIMATION_SUCCESS2);
					if (BonusText != null)
					{
						BonusText.TextKey	= "id_powerupanimation_big_success";
					}
					
					if (Multiple != null)
					{
						Multiple.text = "X 1.5";
					}
					
					break;
				case 3:
					PowerUpAnimator.Play(ANIMATION_SUCCESS3);
					if (BonusText != null)
					{
						BonusText.TextKey	= "id_powerupanimation_super_success";
					}
					
					if (Multiple != null)
					{
						Multiple.text = "X 2";
					}
					
					break;
				}

				// The model loads asynchronously, so it may appear after the animation has
				// started; an ID of 0 means the skeleton name has no Spine entry and no model is
				// shown.
				if (m_Info != null && HeroPos != null)
				{
					int id						= ContentManager.Instance.GetIDFromSpineName(m_Info.SkeletonData);
					if (id != 0)
					{
						string resourceName		= ContentManager.Instance.GetSpineResourceName(id);
						if (ContentManager.Instance.IsResourceExists(resourceName))
						{
							ContentResLoadManager.Instance.Load(resourceName, delegate(ContentResource resource)
							{
								GameObject skeletonResource	    = resource.GetData<GameObject>(string.Empty);
								if (null != skeletonResource)
								{
									GameObject skeletonAnimation	= GameObject.Instantiate(skeletonResource) as GameObject;
									if (null != skeletonAnimation)
									{
										skeletonAnimation.transform.SetParent(HeroPos.transform, false);
										skeletonAnimation.transform.localScale				= Vector3.one;

										// 3D Model Position
										Vector3 vLPos = skeletonAnimation.transform.localPosition;
										skeletonAnimation.transform.localPosition		    = new Vector3(vLPos.x, vLPos.y, -1.0f);

										// Position setting
										skeletonAnimation.transform.localPosition		    = new Vector3(vLPos.x + m_Info.SpineOffsetX,
                                                                                                        vLPos.y + m_Info.SpineOffsetY,
                                                                                                        -1.0f);

										Vector3 scale										= skeletonAnimation.transform.localScale;
										// spineInfoScale is a percentage, so 150 draws the model
										// at 1.5 times its size.
										scale *= (m_Info.UnitContent.spineInfoScale / 100f);
										skeletonAnimation.transform.localScale				= scale;

										SpineAnimationController	spineController			= skeletonAnimation.AddComponent<SpineAnimationController>();
										if (null != spineController)
										{
											spineController.PlayIdleAnimation(true);
										}
                                        
										// Set Sorting layer for SkeletonAnimation
										SortingLayerComponent sortingLayerComponent	= skeletonAnimation.AddComponent<SortingLayerComponent>();
										if (sortingLayerComponent != null)
											sortingLayerComponent.LayerName			= "TopMost";
									}
								}
							});
						}
					}
				}

                // StartCoroutine runs the coroutine up to its first yield right away, so the clip
                // chosen by Play above is already set when it reads the animator state.
                m_AniRoutine    = StartCoroutine(FillExpAnimation());
			}
		}

		/// <summary>
		/// A click while the sequence runs only requests a skip; the page closes only on a click
		/// after m_AniRoutine has been cleared.
		/// </summary>
		public void OnButtonClick()
		{
			m_Skip = true;
            if (m_AniRoutine == null)
                PopLastPage();
		}

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_OUT);
            }
        }
        
		/// <summary>
		/// The callback runs before the base teardown, and the frame rate returns to 20 whether or
		/// not a callback was given.
		/// </summary>
		public override void PageEnd ()
		{
			if (m_OnAnimationFinish	!= null)
			{
				m_OnAnimationFinish();
			}

			Application.targetFrameRate = 20;
			base.PageEnd();
		}

		/// <summary>
		/// Runs in three stages: wait for the success clip, fill through every whole level the gain
		/// covers, then fill part of the last level. If PowerUpAnimator is null all stages are
		/// skipped and the sequence simply ends.
		/// </summary>
		private IEnumerator FillExpAnimation()
		{
            if (PowerUpAnimator != null)
            {
                AnimatorStateInfo state = PowerUpAnimator.GetCurrentAnimatorStateInfo(0);

                // Waits until the clip reaches its end; on skip the same state is replayed from
                // normalized time 1 so it ends on the next frame.
                while (state.normalizedTime < 1.0f)
                {
                    if (m_Skip)
                    {
                        PowerUpAnimator.Play(state.fullPathHash, 0, 1.0f);
                    }

                    yield return null;
                    state   = PowerUpAnimator.GetCurrentAnimatorStateInfo(0);
                }

                PowerUpAnimator.enabled = false;

                AudioSource source  = AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpLoop);
                if (source != null)
                {
                    source.loop = true;
                }

                // NextLevelExperience is what is still needed for the next level, so a positive
                // result means at least one level-up. Example: a gain of 300 with 200 still needed
                // leaves 100.
                int leftExp         = m_TotalExp - (int)m_Info.NextLevelExperience;
                int curLevel        = m_Info.Level;
                bool noMoreRows     = false;

                while (leftExp > 0)
                {
                    // MoveTowards at 1.0 per second fills an empty bar in about one second; a skip
                    // fills it at once, stops the loop sound and plays the finish sound.
                    while (Fill.fillAmount < 1.0f)
                    {
                        if (m_Skip)
                        {
                            Fill.fillAmount         = 1.0f;
                            if (source != null)
                            {
                                source.Stop();
                                AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpFinished);
                            }

                            break;
                        }

                        Fill.fillAmount             = Mathf.MoveTowards(Fill.fillAmount, 1.0f, 1.0f * Time.deltaTime);
                        yield return null;
                    }

                    CurLevel.text                   = (++curLevel).ToString();
                    Fill.fillAmount                 = 0.0f;
                    ConfigContent.ExpTableProperty.DataProperty table =
                                                      m_Info.GetExpTableDataByLevel(curLevel);
                    if (table != null)
                    {
                        // Takes the new level's requirement out of the remainder: 100 - 250 gives
                        // -150, which ends the loop with the level raised by one.
                        leftExp                     -= (int)table.needExp;
                    }
                    else
                    {
                        // No table row for the new level ends the filling here, and noMoreRows
                        // keeps the boundary branch below from raising the level again.
                        leftExp                     = 0;
                        noMoreRows                  = true;
                        break;
                    }
                }

                // A negative remainder means the gain stops partway into curLevel. With needExp
                // 250 and leftExp -150 the target is (250 - 150) * 100 / 250 / 100 = 0.4. Without
                // any level-up, e.g. needExp 1000 and leftExp -100, the bar rises to 0.9.
                if (leftExp < 0)
                {
                    ConfigContent.ExpTableProperty.DataProperty table =
                                                      m_Info.GetExpTableDataByLevel(curLevel);
                    float targetAmount = 0.0f;
                    if (table != null)
                    {
                        targetAmount = Mathf.Clamp01((table.needExp + leftExp) * 100 / table.needExp / 100f);
                    }

                    // Ends at once if the bar is already at or past the target.
                    while (targetAmount - Fill.fillAmount > Single.Epsilon)
                    {
                        if (m_Skip)
                        {
                            Fill.fillAmount     = targetAmount;
                            break;
                        }

                        Fill.fillAmount         = Mathf.MoveTowards(Fill.fillAmount, targetAmount, 1.0f * Time.deltaTime);
                        yield return null;
                    }
                }
                else if (leftExp == 0 && !noMoreRows)
                {
                    // Reached when the gain lands exactly on a level boundary. At the level just
                    // below the cap the bar fills visibly before the level is raised; elsewhere
                    // the level is raised with the bar simply reset.
                    if (curLevel == m_Info.MaxLevel - 1)
                    {
                        ConfigContent.ExpTableProperty.DataProperty table =
                                                          m_Info.GetExpTableDataByLevel(curLevel);
                        // If no level was gained yet, the bar starts at the hero's current
                        // progress, e.g. 300 still needed of 1000 gives 1 - 0.3 = 0.7; after a
                        // level-up it starts empty.
                        Fill.fillAmount     = (curLevel == m_Info.Level) ? 1.0f - (m_Info.NextLevelExperience * 100) / table.needExp / 100f : 0.0f;

                        while (Fill.fillAmount < 1.0f)
                        {
                            Fill.fillAmount             = Mathf.MoveTowards(Fill.fillAmount, 1.0f, 1.0f * Time.deltaTime);
                            // The step is taken before the skip check, so on skip one more step is
                            // applied, then the loop exits and the bar is reset to 0 below.
                            if (m_Skip)
                            {
                                break;
                            }
                            yield return null;
                        }

                        Fill.fillAmount     = 0.0f;
                        CurLevel.text       = (++curLevel).ToString();
                    }
                    else
                    {
                        Fill.fillAmount     = 0.0f;
                        CurLevel.text       = (++curLevel).ToString();
                    }
                }

                if (source != null)
                {
                    source.Stop();
                }

                // Plays the finish sound whether or not the loop sound could be started.
                AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpFinished);
            }

            // Clearing the handle marks the sequence finished, so the next click closes the page.
            m_AniRoutine = null;
		}

		public override void OnBackKeyClicked()
		{
			OnButtonClick();
		}
	}
}
