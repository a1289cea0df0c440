/*
 * Drives the post-level result screen: on init it reports the level exit to the server and fills
 * experience, friend-reward and world-challenge point totals from the reply (or from saved
 * recovery data when the server says the level was already played), then queues drop chests into
 * the grid view. A PlayMaker state machine paces the sequence: it calls the public Play/Show
 * methods in turn, and each animation step answers with a "Done" event (or "WorldChallenge") so
 * the machine can advance. The world-challenge count-up runs as a coroutine that spends the earned
 * points one at a time. Once the machine reaches its "End" state, a click or the back key runs the
 * friend-reward follow-up and refreshes the other pages. Any unrecoverable server failure switches
 * to the relogin page and clears recovery data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalriVo;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class ResultPage : UIPage 
	{
        // page
        public UIPageSystem ContentPageSystem;

        // player rewards
        public PlayerRewards PlayerRewards;

        // drop item list view
        public GridScrollWindow DropItemsView;
        public GameObject ShowDropLayer;

        // animation
        public PlayMakerFSM AnimationFlowControl;

		// receive
        private int m_ReceiveExperience;
		/// <summary>
		/// Set by the reward reply and shown by the gold count-up and ShowReceiveGold; the nearby
		/// comment on PlayGoldAnimation ties it to friend points.
		/// </summary>
		private int m_ReceiveFriendReward;

		//world challenge 
		private int WCPlayerPoint;
        public GameObject WCResultScreen;
        public Animator WorldChallengeAnimation;
        public Text WCPointText;
        public Image WCBar;
		public Text NextRewardPrecent;
		public Image WCZone1; 
		public Image WCZone2; 
		public Image FlyZone; 
		public CanvasGroup WCNextRewardPoint; 
		public GameObject MaxPointObj; 
		public GameObject NextRewardObj; 
		public Text WcNextRewardPointText;

        // triger event
        public readonly int LEVEL_ALREADY_PLAYED = 519;

        /// <summary>
        /// Hidden on init and shown only by OnAnimationFinished.
        /// </summary>
        public GameObject ContinueButton;

        public Animator VictoryAnimator;

        /// <summary>
        /// Starts the victory clip, and the dynamic-difficulty clip when that delegator and its
        /// Animator exist, then waits on the victory clip before reporting "Done" to the flow.
        /// </summary>
        public void PlayVictoryAnimation()
        {
            VictoryAnimator.Play("ResultPageAni1");

            if (null != DynamicDifficultyAnimatorDelegator)
            {
                Animator dynAnimator = DynamicDifficultyAnimatorDelegator.gameObject.GetComponent<Animator>();
                if (null != dynAnimator)
                {
                    dynAnimator.Play("DynamicLevel1");
                }
            }

            StartCoroutine(WaitForAnimation());
        }

        /// <summary>
        /// Polls once per frame until layer 0's normalized time passes 1.0, meaning one full play
        /// of the current state, then advances the flow.
        /// </summary>
        IEnumerator WaitForAnimation()
        {
            while (VictoryAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
            {
                yield return null;
            }
			AnimationFlowControl.SendEvent("Done");
		}

        /// <summary>
        /// A pending relogin from game recovery is handled as the page closes; false keeps this
        /// page from being popped a second time while it is already ending.
        /// </summary>
        public override void PageEnd()
        {
            base.PageEnd ();

            // recovery game
            if (GameRecoveryManager.Instance.ShouldRelogin)
            {
                OnForceRelogin(false);          
            }
        }

        /// <summary>
        /// Resets every world-challenge widget and the continue button to hidden so each run starts
        /// from the same state, then, inside a level, sends the exit request and wires its reply
        /// handlers.
        /// </summary>
        public override void InitPageContent (System.Collections.ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

            //world challenge
            if (WorldChallengeAnimation != null)
            {
                WorldChallengeAnimation.gameObject.SetActive(false);
            }
			if (WCPointText != null)
			{
				WCPointText.supportRichText = true;
			}
            if(WCResultScreen != null)
            {
                WCResultScreen.SetActive(false);
            }
			if(WCNextRewardPoint != null)
			{
				WCNextRewardPoint.gameObject.SetActive(false);
			}
            //Continue button default
            if(ContinueButton!= null)
            {
                ContinueButton.SetActive(false);
            }    

			if (DynamicDifficultyAnimatorDelegator != null)
			{
				// PlayDynamicDifficultyEffect then runs whenever the delegator reports its
				// animation finished.
				DynamicDifficultyAnimatorDelegator.AnimationFinishedEventHandler += PlayDynamicDifficultyEffect;
			}

			// save level up info
			int previous_level = PlayerSystem.Instance.PlayerInfo.Level;

            if (null != PageSystem)  // in level 
			{
				ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestExitLevel(LevelSystem.Instance.LevelID), null);

                if (null != connection)     
				{
					// Answers false for the already-played error after rebuilding results from
					// recovery data, and true for any other error ID. Without saved enter-level
					// data there is nothing to show, so the player is sent to relogin instead.
					connection.CanConnectionFailedRetryHandler = (errorID) =>
					{
                        if (errorID == LEVEL_ALREADY_PLAYED) // handle level already played case
                        {
                            connection.HideErrorMessageBox = true;

                            // try to get last game data
                            if (null != GameRecoveryManager.Instance.EnterLevelData)
                            {
                                // A missing GameData still counts as recovered: experience falls
                                // to 0 and the drop list to empty, so no chests are created but
                                // the flow still advances.
                                m_ReceiveExperience = null != GameRecoveryManager.Instance.GameData ? GameRecoveryManager.Instance.GameData.EarnedExperience : 0;

                                List<DifficultyDropMapSchema> dropList = null != GameRecoveryManager.Instance.GameData ? GameRecoveryManager.Instance.GameData.DropList : new List<DifficultyDropMapSchema>();
                                List<DropChestInfo> dropChestInfoList = new List<DropChestInfo>(dropList.Count);

                                foreach (var item in dropList)
                                {
                                    dropChestInfoList.Add(new DropChestInfo(item));
                                }

                                // create drop item.
                                PrepareDropChests(dropChestInfoList);

                                if (null != AnimationFlowControl)
                                {
                                    AnimationFlowControl.SendEvent("Done");
                                }
                            }
                            else
                            {
                                // can't get last game data, relogin now.
                                OnForceRelogin();
                            }

                            // Recovery data is cleared on both paths so a later exit does not
                            // reuse it.
                            GameRecoveryManager.Instance.ClearData();

                            return false;
                        }

						return true;	
					};

					connection.CanTimeOutRetryHandler = () =>
					{
						return true;
					};

					// The already-played case is skipped here because the retry handler above has
					// already shown results or started a relogin for it.
					connection.ConnectionFailedHandler = (errorID, erroMessage) =>
					{
                        if (errorID != LEVEL_ALREADY_PLAYED)
                        {		
							OnForceRelogin();
						}
					};

					// Each reply packet is optional: without a RewardPacket the totals keep their
					// defaults, and without items no chests are made, yet the level status is
					// still updated and the flow still receives "Done".
					connection.ConnectionSucceededHandler = (packetGroup) =>
					{
						if (packetGroup.Contains<RewardPacket>())
						{
							RewardPacket packet = packetGroup.ReplyPacket<RewardPacket>();
                            // Reply values are narrowed to int for the count-up animations.
                            m_ReceiveExperience = (int)packet.Data.Experience;
							m_ReceiveFriendReward = (int)packet.Data.FriendReward;

							//world challenge
							WCPlayerPoint = (int)packet.Data.WorldChallengePoint;

                            if (LevelSystem.Instance.IsDynamicDifficultyLevel)
                            {
                                // Records the difficulty just cleared as the best one for this
                                // dynamic-difficulty level.
                                DynamicLevelDifficultyStateSystem.Instance.SetBestRecord(LevelSystem.Instance.LevelID, LevelSystem.Instance.Difficulty);
                            }
						}

						if (packetGroup.Contains<ReplyBagAddItemsPacket>())
						{
							ReplyBagAddItemsPacket packet = packetGroup.ReplyPacket<ReplyBagAddItemsPacket>();
							// An empty item list skips chest creation entirely.
							if (packet.Data.ItemList.Count > 0)
							{								
								List<DropChestInfo> chestInfoList = new List<DropChestInfo>(packet.Data.ItemList.Count);
								foreach (var itemSchema in packet.Data.ItemList)
								{
									Debug.Log(string.Format("item id: {0}, item GUID: {1}", itemSchema.ItemID, itemSchema.GUID));
									chestInfoList.Add(new DropChestInfo(itemSchema));
								}
								
								// create drop item.
								PrepareDropChests(chestInfoList);
							}
						}	
					
						if (previous_level != PlayerSystem.Instance.PlayerInfo.Level)
						{
							// report level up event
							AnalyticsManager.SendLevelUpEvent(previous_level, PlayerSystem.Instance.PlayerInfo.Level);
						}

						LevelSystem.Instance.UpdateLevelStatus(LevelSystem.Instance.LevelID);

                        if (null != AnimationFlowControl)
                        {
                            AnimationFlowControl.SendEvent("Done");
                        }

                        GameRecoveryManager.Instance.ClearData();
					};
					
					// A timeout handed to this handler is treated as fatal and sends the player to
					// relogin.
					connection.ConnectionTimeOutHandler = ()=>
					{
						OnForceRelogin();
					};
				}
				else
				{
					Debug.LogError("RequestExitLevel error");
				}	
			}
		}

        /// <summary>
        /// Turns each drop into a chest entry in the grid. Entries with ItemID 0 are skipped. Each
        /// entry is created only when its unit content finishes loading, so chests may appear later
        /// than this call and in load order rather than list order.
        /// </summary>
        private void PrepareDropChests(List<DropChestInfo> dropItemList)
		{
            // prepare drop chests!
            foreach (var item in dropItemList)
            {
                if (item.ItemID == 0)
                {
                    continue;
                }

				// Declared inside the loop so each load callback captures its own item ID.
				int itemID = (int)item.ItemID;

                UnitContentLoader.CreateLoader(itemID, (resource) =>
	            {
	                // The created chest is wired so its open-chest event can move the item to
	                // ShowDropLayer and back to the chest, and its "OpenChest/Item" image gets the
	                // unit icon when one is named.
	                GameObject createdObj = DropItemsView.CreateItem();
	                MonsterDropComponent drop = createdObj.GetComponent<MonsterDropComponent>();
	                if (null != drop)
	                {
	                    drop.DropID = itemID;
	                }

					// open chest, animaiton
					Transform chestOpenTransform = createdObj.transform.Find("OpenChest");
					if (null != chestOpenTransform) 
					{
						DropItemEvent openChestEvent = chestOpenTransform.GetComponent<DropItemEvent>();
						if (null != openChestEvent) 
						{
							openChestEvent.ShowDropParent = ShowDropLayer;
							openChestEvent.OriginalParent = createdObj;
						}
					}

					Transform dropItemObj = createdObj.transform.Find("OpenChest/Item");
					if (null != dropItemObj) 
					{
						Image itemImg = dropItemObj.gameObject.GetComponent<Image>();
						if( null != itemImg)
						{
                            string iconName = ContentManager.Instance.GetUnitIconName(itemID);
                            if (!string.IsNullOrEmpty(iconName))
                            {
                                ContentResLoadManager.Instance.LoadImage(iconName, itemImg);
                            }
						}
					}
					return;
	            });				
			}
		}

        /// <summary>
        /// Runs the experience count-up over the given time with a looping tick sound. When the
        /// count-up completes, the flow gets "Done", the loop stops and the finish sound plays.
        /// </summary>
        public void PlayExpAnimation(float time)
		{
            if (null != PlayerRewards)
            {
                var audiosource = AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpLoop);
				if (audiosource != null)
				{
					audiosource.loop = true;
				}

				PlayerRewards.PlayExpAnimation(m_ReceiveExperience, time, () =>
				{
					if (null != AnimationFlowControl)
					{
						AnimationFlowControl.SendEvent("Done");

						if (audiosource != null)
						{
							audiosource.Stop();
						}
						//play sound exp count up finish
						AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpFinished);
						
					}
				});
            }
		}

        //Animation for "get friend points"
        //[for the moment it is still being using its old variable name: PlayGoldAnimation & m_ReceiveFriendReward]
        public void PlayGoldAnimation(float time)
		{
            if (null != PlayerRewards)
            {
                var audiosource = AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpLoop);
				if (audiosource != null)
				{
					audiosource.loop = true;
				}           
                // After the count-up, earned world-challenge points branch the flow into the
                // "WorldChallenge" state and start its coroutine, which sends "Done" itself when
                // finished; otherwise "Done" is sent here at once.
                PlayerRewards.PlayGoldAnimation(m_ReceiveFriendReward, time, () =>
				{
					if (null != AnimationFlowControl)
					{
						if(WCPlayerPoint > 0)
						{
							AnimationFlowControl.SendEvent("WorldChallenge");
							StartCoroutine(PlayWorldChallengeAnimation());
							if(WorldChallengeSystem.Instance.CurrentAct != null)
							{
							    // Resets the current act's level timer whenever the
							    // world-challenge step starts.
							    WorldChallengeSystem.Instance.CurrentAct.ResetLevelTimer();
							}

						}
						else
						{
							AnimationFlowControl.SendEvent("Done");
						}
						if (audiosource != null)
						{
							audiosource.Stop();
						}
						AudioManager.Instance.PlaySound(AudioManager.EventType.GotGold);
					}
				});
            }
		}

        /// <summary>
        /// Sets the final experience value directly, with no count-up.
        /// </summary>
        public void ShowReceiveExp()
        {
            if (null != PlayerRewards)
            {
                PlayerRewards.ShowReceiveExp(m_ReceiveExperience);
            }
        }

        public void ShowReceiveGold()
        {
            if (null != PlayerRewards)
            {
                PlayerRewards.ShowReceiveGold(m_ReceiveFriendReward);
            }
        }

        /// <summary>
        /// Ignored until the state machine sits in its "End" state, so clicks during the animations
        /// do nothing.
        /// </summary>
        public void OnClick()
        {    
			// check if animation is over 
			if (null != AnimationFlowControl && AnimationFlowControl.ActiveStateName == "End")
			{		
				// show invite friend task
				ShowFriendReward();
				
				// Refreshes the player info, map and level pages so they reflect the rewards once
				// this page closes.
				PlayerInfoPage playerInfoPage = UIPageManager.Instance.GetPage<PlayerInfoPage>(); 
				if(null != playerInfoPage)
				{
					playerInfoPage.UpdateInfo();
				}
				
				MapPage mapPage = UIPageManager.Instance.GetPage<MapPage>();
				if(null != mapPage)
				{
					mapPage.UpdateFactionsWithProgress();
				}
				
				LevelPage levelPage = UIPageManager.Instance.GetPage<LevelPage>();
				if(null != levelPage)
				{
					levelPage.UpdatePageData();
				}
			}
        }

        /// <summary>
        /// Moves the Content page system to the relogin page and, unless told not to, pops this
        /// page; recovery data is always cleared.
        /// </summary>
        public void OnForceRelogin(bool popLastPage = true)
        {
            UIPageSystem contentPageSys = UIPageManager.Instance.GetPageSystem("Content");
            if (contentPageSys != null)
            {
                contentPageSys.SwitchPage("ReloginPage");
            }

            if (popLastPage)
            {
                PopLastPage();
            }

            GameRecoveryManager.Instance.ClearData();
        }

        /// <summary>
        /// Spends the earned points one at a time, with a random 0.01 to 0.05 s pause after each,
        /// so 20 points take roughly 0.6 s. Each step adds 1 to the act and refreshes the point
        /// text, bar and reward icons; when that point completes a reward tier the reach-zone clip
        /// plays first. The step ends by fading in the next-reward panel and sending "Done".
        /// </summary>
        IEnumerator PlayWorldChallengeAnimation()
        {
			if(WCPlayerPoint > 0 && WCResultScreen != null)
			{
				WCResultScreen.SetActive(true);
				int total_add = WCPlayerPoint;
				while(WCPlayerPoint > 0)
				{
					int add = 1;
					// Since add is 1, this branch is taken only when NextRewardPoint is exactly 1,
					// meaning this point reaches the reward.
					if(WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint > 0 && add >= WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint)
					{
						add = WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint;
						WCPlayerPoint -= add;
						WorldChallengeSystem.Instance.CurrentAct.UpdatePoint(add);
						if(WCPointText != null)
						{
							// Shows the act's running total followed by the whole amount earned
							// this level in orange, for example "57 +20"; this depends on rich
							// text being enabled in InitPageContent.
							WCPointText.text = string.Format("{0} <color=orange>+{1}</color>", WorldChallengeSystem.Instance.CurrentAct.PlayerPoint.ToString(), total_add.ToString());
						}
                        if (WCBar != null)
                        {
                            WCBar.fillAmount = 1.0f;
                        }
						if(NextRewardPrecent != null)
						{
							// Fills the bar and reads "100%" for the moment the tier is reached.
							NextRewardPrecent.text = string.Format("{0}%", ((int)(1.0f * 100)).ToString());
						}
						//play after reaching the reward
						bool model_changed = false;
						if(WorldChallengeAnimation != null)
						{
							WorldChallengeAnimation.gameObject.SetActive(true);
							WorldChallengeAnimation.Play(Animator.StringToHash("Base Layer.ReachZone"));
							// Waits one frame so the state info read next belongs to the clip just
							// started.
							yield return null;
							AnimatorStateInfo state = WorldChallengeAnimation.GetCurrentAnimatorStateInfo(0);
							while(state.normalizedTime < 1.0f)
							{
								yield return null;
								state = WorldChallengeAnimation.GetCurrentAnimatorStateInfo(0);
								//change reward model
								if(WCZone2 != null)
								{
									// Refreshed every frame of the clip so the next-reward image
									// follows the act as the clip runs.
									WCZone2.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null);
									if(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null)
									{
										string name = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward.image);
										ContentResLoadManager.Instance.LoadImage(name, WCZone2, (image) =>
										{
											image.SetNativeSize();
										});
									}
								}
								// Past 10/11 of the clip the bar empties to "0%" for the new tier;
								// model_changed makes this happen only once per clip.
								if(state.normalizedTime > 10.0f/11.0f && !model_changed)
								{
									if (WCBar != null)
									{
										WCBar.fillAmount = 0.0f;
									}
									if (NextRewardPrecent != null)
									{
										NextRewardPrecent.text = string.Format("{0}%", ((int)(0.0f * 100)).ToString());
									}
									model_changed = true;
								}
							}
							if(WCZone1 != null)
							{
								WCZone1.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null);
								if(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null)
								{
									string name = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward.image);
									ContentResLoadManager.Instance.LoadImage(name, WCZone1, (image) =>
                                	{
                                    	image.SetNativeSize();
                                	});
								}
							}
							// Hidden again so InitPageContent's hidden state holds until the next
							// reward is reached.
							WorldChallengeAnimation.gameObject.SetActive(false);
						}
					}
					else
					{
						WCPlayerPoint -= add;
                    	WorldChallengeSystem.Instance.CurrentAct.UpdatePoint(add);
						if(WCPointText != null)
                    	{
                        	WCPointText.text = string.Format("{0} <color=orange>+{1}</color>", WorldChallengeSystem.Instance.CurrentAct.PlayerPoint.ToString(), total_add.ToString());
                    	}
						float percent = 0.0f;
						if(WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange > 0)
						{
							// Progress through the current tier; for example a range of 10 with 4
							// points still needed gives (10 - 4) / 10 = 0.6, shown as "60%". A
							// range of 0 leaves the bar empty.
							percent = (float)(WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange - WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint)/WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange;
						}
                        if (WCBar != null)
                        {
                            WCBar.fillAmount = percent;
                        }
                    	if(NextRewardPrecent != null)
                    	{
                        	NextRewardPrecent.text = string.Format("{0}%", ((int)(percent * 100)).ToString());
                    	}
						if(WCZone1 != null)
						{
                        	WCZone1.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null);
                        	if(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null)
                        	{
                            	string name = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward.image);
                            	ContentResLoadManager.Instance.LoadImage(name, WCZone1, (image) =>
                            	{
                                	image.SetNativeSize();
                            	});
                        	}
						}

						if(WCZone2 != null)
                        {
                        	WCZone2.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null);
                        	if(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null)
                        	{
                            	string name = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward.image);
                            	ContentResLoadManager.Instance.LoadImage(name, WCZone2, (image) =>
                            	{
                                	image.SetNativeSize();
                            	});
                        	}
                        }

						if(FlyZone != null)
                        {
                        	FlyZone.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null);
                        	if(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null)
                        	{
                            	string name = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward.image);
                            	ContentResLoadManager.Instance.LoadImage(name, FlyZone, (image) =>
                            	{
                                	image.SetNativeSize();
                            	});
                        	}
						}
					}
					// The pause is random per point.
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f,0.05f));
				}
			}
			if(WcNextRewardPointText != null)
			{
				// Runs even when no points were earned, so the panel still shows the current act's
				// remaining points.
				WcNextRewardPointText.text = WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint.ToString();
			}

			if(MaxPointObj != null)
			{
				// Exactly one of these two objects is shown when RewardLevel is at most
				// TotalLevels: the max marker at the last level, the next-reward marker below it.
				MaxPointObj.SetActive(WorldChallengeSystem.Instance.CurrentAct.RewardLevel == WorldChallengeSystem.Instance.CurrentAct.TotalLevels);
			}
			if(NextRewardObj != null)
			{
				NextRewardObj.SetActive(WorldChallengeSystem.Instance.CurrentAct.RewardLevel < WorldChallengeSystem.Instance.CurrentAct.TotalLevels);
			}
			if(WCNextRewardPoint != null)
			{
				WCNextRewardPoint.gameObject.SetActive(true);
				float alpha = 0.0f;
				while(alpha < 1.0f)
				{
					WCNextRewardPoint.alpha = alpha;
					// Alpha rises at 2 per second, so the fade takes about half a second.
					alpha = Mathf.Clamp01(alpha + Time.deltaTime * 2.0f);
					yield return null;
				}
			}
			AnimationFlowControl.SendEvent("Done");
        }

		/// <summary>
		/// Follows up on the helper used in the battle. In game recovery the saved friend data
		/// decides; otherwise the team's current helper does, and is first marked as used. An
		/// existing friend gets the reward message box, anyone else gets an invitation offering the
		/// adventurer bonus, and with no helper the page is simply popped.
		/// </summary>
		protected void ShowFriendReward()
		{
			if (GameRecoveryManager.Instance.ShouldRelogin)
			{
				if (null != GameRecoveryManager.Instance.SelectedFriendData)
				{
					if (GameRecoveryManager.Instance.SelectedFriendData.IsFriend)
					{
						// already friend
						ShowFriendRewardMessageBox();
					}
					else
					{
						// not friend invitation
						FriendSystem.Instance.FriendReward = FriendSystem.Instance.AdvanturerBonus;
						FriendSystem.Instance.AskForFriendInvitationAfterGameRecovery();
					}
				}
				else
				{
					// die out
					PopLastPage();
				}
			}
			else
			{
				FriendInfo friendInfo = TeamSystem.Instance.CurrentHelper;
				if (null != friendInfo)
				{
					FriendSystem.Instance.MarkedCurrentHelperToUsedStatus(friendInfo);
					
					if (FriendSystem.Instance.Friends.Contains(friendInfo))
					{
						// already friend
						ShowFriendRewardMessageBox();
					}
					else
					{
						// not friend, show friend invitation
						FriendSystem.Instance.FriendReward = FriendSystem.Instance.AdvanturerBonus;
						FriendSystem.Instance.AskForFriendOperation(friendInfo, FriendSystem.FriendOperationType.FRIEND_INVITE_AFTER_BATTLE);
					}
				}
				else
				{
					// die out / no friend
					PopLastPage();
				}
			}
		}
		
		/// <summary>
		/// The localized content string is formatted with the friend bonus; pressing OK pops this
		/// page.
		/// </summary>
		private void ShowFriendRewardMessageBox()
		{
			string content = SSLocalization.Instance.GetString("id_friend_system_friend_reward_ok_content");
			
			content = string.Format(content, FriendSystem.Instance.FriendBonus);
			
			UIUtility.ShowOKPage("id_friend_system_friend_reward_ok_title", content, () =>
			                     {
				PopLastPage();
			}, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
		}
        //use back key in this case should be same as continue
        public override void OnBackKeyClicked()
        {
            OnClick();
        }


        /// <summary>
        /// Pushes the new-hero page onto the Cover page system with the drop ID and a callback; the
        /// callback sends "Done" so the flow resumes after the player dismisses that page.
        /// </summary>
        public void ShowNewDropEffect(int dropID)
        {
            UIPageSystem holdonPageSystem = UIPageManager.Instance.GetPageSystem("Cover");
            if (null != holdonPageSystem)
            {
                var pageContent = new System.Collections.ArrayList(2);
                pageContent.Add(dropID);
                pageContent.Add((ShowNewHeroPage.OnButtonClickedDelegate)this.OnNewHeroPageButtonClicked);
                holdonPageSystem.PushPage("ShowNewHeroPage", dropID.ToString(), true, pageContent);               
            }
        }
        
		/// <summary>
		/// Called when the flow's animations complete; this is the only place the continue button
		/// is shown.
		/// </summary>
		public void OnAnimationFinished()
		{
			if(null != ContinueButton)
			{
				ContinueButton.SetActive(true);
			}
		}
		void OnNewHeroPageButtonClicked()
		{
			AnimationFlowControl.SendEvent("Done");
		}

		public AnimatorDelegateComponent DynamicDifficultyAnimatorDelegator;
		/// <summary>
		/// Four slots, one per difficulty band; PlayDynamicDifficultyEffect does nothing unless at
		/// least four are set.
		/// </summary>
		public GameObject[] DynamicDifficultyEffectList = new GameObject[4];

		/// <summary>
		/// Plays the effects for dynamic difficulty.
		/// </summary>
		protected void PlayDynamicDifficultyEffect()
		{
			// Every effect is hidden first, then exactly one is shown by band: 0-2 uses slot 0,
			// 3-5 slot 1, 6-8 slot 2, 9 and above slot 3. For example, difficulty 7 shows slot 2.
			if (LevelSystem.Instance.IsDynamicDifficultyLevel && DynamicDifficultyEffectList.Length >= 4)
			{
				// show the difficulty effect
				for (int i = 0; i < DynamicDifficultyEffectList.Length; i++)
				{
					DynamicDifficultyEffectList[i].SetActive(false);
				}

				int intDifficulty = LevelSystem.Instance.IntDifficulty;

				if (intDifficulty < 3)
				{
					// grey
					DynamicDifficultyEffectList[0].SetActive(true);
				}
				else if (intDifficulty < 6)
				{
					// blue
					DynamicDifficultyEffectList[1].SetActive(true);
				}
				else if (intDifficulty < 9)
				{
					// purple
					DynamicDifficultyEffectList[2].SetActive(true);
				}
				else
				{
					// gold
					DynamicDifficultyEffectList[3].SetActive(true);
				}
			}
		}

        #region Structure - DropChestInfo
        /// <summary>
        /// Gives the server reply items and the recovery drop records one shared shape so
        /// PrepareDropChests can handle both the same way.
        /// </summary>
        private class DropChestInfo
        {
            public uint ItemID;
            public uint Level;

            public DropChestInfo(BagItemSchema bagSchema)
            {
                ItemID = bagSchema.ItemID;
                Level = (uint)bagSchema.Level;
            }

            public DropChestInfo(DifficultyDropMapSchema dropSchema)
            {
                ItemID = dropSchema.ItemID;
                Level = dropSchema.Level;
            }
        }
        #endregion
	}
}
