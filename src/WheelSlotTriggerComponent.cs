/*
 * Carries out what happens when the wheel settles on a slot index. OnTriggered checks the current
 * hero's buffs, its ability state and the live monster count, then asks the gem pool to consume
 * the ability's gems. On success it plays effects, counts the match, passes the index to the
 * FightingPresentFlow FSM as MainTriggerIndex with an Execute event, and adds action points. Most
 * other public methods take that main index, to cast its ability, fire normal attacks by its two
 * neighbours or show a cut-scene character. The cut-scene FSM's TimeScale variable links them:
 * OnTriggered writes it, and SpawnCutSceneCharacter reads it to set the Spine animation speed.
 */
using UnityEngine;
using GalriVo.Inverse;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{
	public class WheelSlotTriggerComponent : MonoBehaviour
	{

		#region Serialized fields

		[SerializeField]
		private GameObject m_GemPool;

		[SerializeField]
		private GameObject m_CenterTriggerPrefab;

		[SerializeField]
		private GameObject m_CutSceneUI;

		[SerializeField]
		private GameObject m_SpawnRoot;

		[SerializeField]
		protected Animator m_WheelTriggeredAnimator;

		[SerializeField]
		protected GameObject m_HeroTeam;

		/// <summary>
		/// Multiplied by the hero's own scale to size the cut-scene Spine object; 1.2 times 0.83 is
		/// about 1.0.
		/// </summary>
		[SerializeField]
		protected float m_SpineDisplayScale = 0.83f;

		#endregion

		/// <summary>
		/// when there is wheelRotation of hero triggered, call this function to execute attack gem effect
		/// </summary>
		/// <param name="triggeredIndex">Triggered index.</param>
		/// <param name="animationTimeScale">Animation time scale.</param>
		public bool OnTriggered (int triggeredIndex, float animationTimeScale)
		{
			//Modify Trigger Speed
			PlayMakerFSM m_CutSceneFSM = m_CutSceneUI.GetComponent<PlayMakerFSM> ();
			// TimeScale is written before any check, so it changes even when the trigger then
			// fails.
			if (null != m_CutSceneFSM) {
				FsmFloat cutsceneAnimationTimeScale = m_CutSceneFSM.FsmVariables.GetVariable ("TimeScale") as FsmFloat;
				if (cutsceneAnimationTimeScale != null) {
					cutsceneAnimationTimeScale.Value = animationTimeScale;
				}
			}

			
			if (null != m_GemPool) {
				GemPoolComponent gemPoolComponent = m_GemPool.GetComponent<GemPoolComponent> ();
				if (null != gemPoolComponent) {
					//如果当前英雄正在受到黑冰影响则不能触发技能
					if (HeroTeamComponent.Current.GetComponent<BoardFrozenBuffComponent>() != null)
					{
						return false;
					}

					GameObject hero = HeroTeamComponent.Current.GetHeroByIndex (triggeredIndex);
					if (hero != null) {
						if (hero.GetComponent<SilenceBuffComponent> () != null || !hero.activeSelf) {
							return false;
						}
					}
					if (hero != null) {
						HeroAbilityComponent heroAbilityComp = hero.GetComponent<HeroAbilityComponent> ();

						TeamInfo.MemberInfo memberInfo = HeroTeamComponent.Current.GetMemberInfoByIndex (triggeredIndex);
						if (memberInfo != null && memberInfo.Info != null && heroAbilityComp != null && heroAbilityComp.IsTriggerable
						    && MonsterTeamComponent.Current.GetAlivedMonsterCount () > 0) {//怪物数量大于0才释放普通技能

							//最终属性计算
							HeroComponent heroCom = hero.GetComponent<HeroComponent> ();
							float cdRatio = 0f;
							if (null != heroCom) {
								// The cooldown ratio starts at 0 and is adjusted by the hero's
								// equipment buffs and debuffs before it goes to the gem pool.
								GemCDDataField cdData = (GemCDDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff (new GemCDDataField (heroCom.GetHeroInfo ().UnitContent, 0f), heroCom.GetHeroInfo ().EquipmentInfoObject);
								cdRatio = cdData.Value;
							}

							HeroAbilityInfo currentSelectedAbility = memberInfo.SelectAbility;
							// Execute is evaluated first, so the pool is asked to consume the gems
							// even when the override setting would fire the ability anyway.
							if (gemPoolComponent.Execute (currentSelectedAbility.ConsumedGemList, cdRatio)
							    || GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition) {

								//Trigger ability
								HeroTeamComponent.Current.UpdateHeroesMaskImage ();
								AudioManager.Instance.PlaySound (AudioManager.EventType.AbilityTrigger);
								PlayWheelTriggeredAnimation ();

								PlayAbilityGemEffect (triggeredIndex);

								LevelSystem.Instance.SkillMatchCount++;

								//轮盘转动后触发燃烧特效
								if (m_HeroTeam != null) {
									WheelBurningBuffComponent wheelBurningBuff = m_HeroTeam.GetComponent<WheelBurningBuffComponent> ();
									if (wheelBurningBuff != null) {
										wheelBurningBuff.ApplySkillMatch ();
									}
								}

								// Uses the first FSM on this object named FightingPresentFlow.
								// MainTriggerIndex is set before Execute so the flow runs for this
								// slot.
								PlayMakerFSM[] playMakerFSMs = gameObject.GetComponents<PlayMakerFSM> ();
								PlayMakerFSM fsm = null;
								if (null != playMakerFSMs) {
									for (int i = 0; i < playMakerFSMs.Length; ++i) {
										if (playMakerFSMs [i].FsmName.Equals ("FightingPresentFlow")) {
											fsm = playMakerFSMs [i];
											break;
										}
									}
								}
								
								if (null != fsm) {
									FsmInt triggerIndex = fsm.FsmVariables.GetVariable ("MainTriggerIndex") as FsmInt;
									if (triggerIndex != null) {
										triggerIndex.Value = triggeredIndex;
									}
									fsm.SendEvent ("Execute");
								}

								//Add Action AP
								HeroTeamComponent.Current.CurrentActionPoint += currentSelectedAbility.ActionPointGained;

								return true;
							}
						}
					}
				}
			}
			// Every failed check ends here, and WheelComponent resets its trigger timer only on
			// true.
			return false;
		}

		/// <summary>
		/// Fires a normal attack for the next slot index, wrapping over 6 slots, so main 5 gives 0.
		/// </summary>
		public void TriggerLeftNormalAttack (int mainTriggerIndex)
		{
			int leftIndex = (mainTriggerIndex + 1) % 6;
			GameObject currentHero = HeroTeamComponent.Current.GetHeroByIndex (leftIndex);
			if (null != currentHero) {
				// The command arguments are the attack name, the slot index and "3", in that
				// order; Insert at position 2 of a two-item list appends.
				List<string> commandIn = new List<string> (3);
				commandIn.Add ("HSNormalAttack");
				commandIn.Add (leftIndex.ToString ());
				commandIn.Insert (2, "3");
				GMTool.HandleSingleCommand ("HeroCast", commandIn.ToArray ());
			}
		}

		public void TriggerRightNormalAttack (int mainTriggerIndex)
		{
			// Adding 5 modulo 6 steps one slot back without going negative: main 0 gives 5, and
			// main 3 gives 2.
			int rightIndex = (5 + mainTriggerIndex) % 6;
			GameObject currentHero = HeroTeamComponent.Current.GetHeroByIndex (rightIndex);
			if (null != currentHero) {
				List<string> commandIn = new List<string> (3);
				commandIn.Add ("HSNormalAttack");
				commandIn.Add (rightIndex.ToString ());
				commandIn.Insert (2, "3");
				GMTool.HandleSingleCommand ("HeroCast", commandIn.ToArray ());
			}
		}

		public void TriggerCenterAbilityAttack (int mainTriggerIndex)
		{
			GameObject currentHero = HeroTeamComponent.Current.GetHeroByIndex (mainTriggerIndex);
			if (null != currentHero) {

				HeroAbilityComponent heroAbilityComp = currentHero.GetComponent<HeroAbilityComponent> ();
				if (null != heroAbilityComp) {
					heroAbilityComp.Cast (mainTriggerIndex);
				}

				HeroComponent heroComp = currentHero.GetComponent<HeroComponent> ();
				if (heroComp != null && heroComp.GetHeroInfo () != null) {
					float resetGemProbability = heroComp.GetHeroInfo ().ResetWaitingGemRate;
					// ResetWaitingGemRate is a fraction. Range(0, 100) returns 0 to 99, so a rate
					// of 0.25 passes for 25 of the 100 values.
					if (resetGemProbability > 0 && UnityEngine.Random.Range (0, 100) < resetGemProbability * 100) {
						GemPoolComponent.Current.RandomResetWaitingGem ();
					}
				}
			}
		}

		/// <summary>
		/// Spawns the hero's cut-scene figure, sets the skill name text, and starts the cut-scene
		/// FSM with the spawned object in its SpawnedObject variable.
		/// </summary>
		public void SpawnCutSceneCharacter (int mainTriggerIndex)
		{
			if (HeroTeamComponent.Current != null) {
				HeroInfo heroInfo = HeroTeamComponent.Current.TeamInfoObject.GetHeroBySlotIndex (mainTriggerIndex);

				if (null != m_CenterTriggerPrefab && null != m_CutSceneUI && heroInfo != null) {
					GameObject heroObject = SpawnTriggeredObject (m_CenterTriggerPrefab, heroInfo);
					

					GameObject currentHero = HeroTeamComponent.Current.GetHeroByIndex (mainTriggerIndex);
					if (currentHero != null) {
						CutSceneUIComponent cutSceneUIComp = m_CutSceneUI.GetComponent<CutSceneUIComponent> ();
						HeroAbilityComponent heroAbilityComp = currentHero.GetComponent<HeroAbilityComponent> ();

						if (heroAbilityComp != null && cutSceneUIComp != null) {
							cutSceneUIComp.SetSkillText (heroAbilityComp.SkillName);
						}
					}

					PlayMakerFSM m_CutSceneFSM = m_CutSceneUI.GetComponent<PlayMakerFSM> ();
					if (null != m_CutSceneFSM && null != heroObject) {
						FsmFloat cutsceneAnimationTimeScale = m_CutSceneFSM.FsmVariables.GetVariable ("TimeScale") as FsmFloat;
						if (cutsceneAnimationTimeScale != null) {
							SkeletonAnimation skeletonAnimation = heroObject.GetComponent<SkeletonAnimation> ();
							if (null != skeletonAnimation) {
								// The Spine animation runs at the inverse of the cut-scene speed,
								// so a TimeScale of 2 gives 0.5.
								skeletonAnimation.timeScale = 1f / cutsceneAnimationTimeScale.Value;
							}
						}
						
						FsmGameObject spawnedObject = m_CutSceneFSM.FsmVariables.GetVariable ("SpawnedObject") as FsmGameObject;
						if (spawnedObject != null) {
							spawnedObject.Value = heroObject;
						}

						m_CutSceneFSM.SendEvent ("Execute");

					}
				}

			}
		}

		/// <summary>
		/// Takes an object from the spawn pool, parents it under the spawn root and starts loading
		/// the hero's Spine data. Skeleton, animation and scale are set in the load callback, so
		/// the object can be returned before they are applied.
		/// </summary>
		private GameObject SpawnTriggeredObject (GameObject obj, HeroInfo heroInfo)
		{
			if (null != obj && heroInfo != null) {
				GameObject newObject = ObjectSpawnPoolManager.Instance.SpawnObject (obj, false);

				newObject.transform.SetParent (m_SpawnRoot.transform);

				SkeletonRenderer renderer = newObject.GetComponent<SkeletonRenderer> ();
				if (null != renderer) {
					// A UnityException thrown in this block is caught, and the object is still
					// returned.
					try {
						int heroConfigIndex = ContentManager.Instance.GetIDFromSpineName (heroInfo.SkeletonData);
						// An ID of 0 counts as no match, and no load starts.
						if (heroConfigIndex != 0) {
							string spineResourceName = ContentManager.Instance.GetSpineResourceName (heroConfigIndex);
							ContentResLoadManager.Instance.Load (spineResourceName,
							                                     delegate(ContentResource resource) {
								renderer.skeletonDataAsset = resource.GetData<SkeletonDataAsset> ("spine_SkeletonData");
								if (null != renderer.skeletonDataAsset) {
									renderer.Reset ();
									var spineAnimController = newObject.GetComponent<SpineAnimationController> ();
									if (null == spineAnimController) {
										spineAnimController = newObject.AddComponent<SpineAnimationController> ();
									}

									spineAnimController.ResetAnimation ();
									spineAnimController.SetAbilityAttackAnimation (true);

									Vector3 newScale = new Vector3 (heroInfo.Scale * m_SpineDisplayScale, heroInfo.Scale * m_SpineDisplayScale, 1f);

									newObject.transform.localScale = newScale;
								}
							});
						}
					} catch (UnityException) {
					}
				}
				return newObject;
			}
			return null;
		}

		/// <summary>
		/// Sets the animator's IsOpen flag. WheelComponent passes true on mouse-down, and a
		/// successful trigger calls it with the default false.
		/// </summary>
		public void PlayWheelTriggeredAnimation (bool isBackForward = false)
		{
			if (m_WheelTriggeredAnimator != null) {
				m_WheelTriggeredAnimator.SetBool ("IsOpen", isBackForward);
			}
		}

		/// <summary>
		/// Forwards to the hero's slot, if the team has a slot for that index.
		/// </summary>
		protected void PlayAbilityGemEffect (int heroIndex)
		{
			HeroSlotComponent heroSlotComponent = HeroTeamComponent.Current.GetHeroSlotComponentByIndex (heroIndex);
			if (heroSlotComponent != null) {
				heroSlotComponent.PlayAbilityGemEffect ();
			}
		}
	}
}
