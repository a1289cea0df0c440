/*
 * Runs the pre-battle team page: it places the chosen helper friend into the teams, lets the
 * player pick a team and enters the level. The fight path is OnClickFightButton, then
 * StartEnterLevel (sync teams), then EnterLevel (load content), then EnterLevelReady (send the
 * enter-level request), and finally WaitToEnterGamePlay (fade out and play). Leaving the page goes
 * through PageEnd, which removes the helper, syncs teams again and reports the outcome through
 * EndProcessDone and EndProcessResult. The helper is looked up from PageID each time it is needed,
 * and it is assigned again after any team check fails, so the shared TeamSystem state stays in
 * line with what the page shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GalriVo;

namespace GalriVo.Inverse
{
    public class GoBattlePage : UIPage
    {
        public TeamUI TeamUI = null;

        public GameObject LeftButton = null;

        public Text LeftButtonText = null;

        public GameObject RightButton = null;

        public Text RightButtonText = null;

        public LevelInfo LevelInfo { get; private set; }

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            InitPageData();
        }

        private void InitPageData()
        {
            FriendInfo friend = FriendSystem.Instance.GetHelper(PageID);
            // Puts the helper friend for this page into the teams before TeamUI reads them, so the
            // team display already includes the helper.
            TeamSystem.Instance.AssignHelperToTeams(friend);
            
            if(TeamUI != null)
            {
                TeamUI.InitPageData();
                TeamUI.OnTeamIndexChange = OnTeamIndexChange;
                // Applies the current team index once right away, because the callback only fires
                // on later changes.
                OnTeamIndexChange(TeamUI.CurrentTeamIndex);
                TeamUI.EnableScroll = false;
            }

            SetOuterButtons();
        }

        private void OnTeamIndexChange(int index)
        {
            // Saves the active team index from before this page changed it, but only the first
            // time (while it is still negative), so later switches do not overwrite the saved
            // value.
            if(TeamSystem.Instance.TempActiveTeamIndex < 0)
                TeamSystem.Instance.TempActiveTeamIndex = TeamSystem.Instance.ActiveTeamIndex;

            TeamSystem.Instance.ActiveTeamIndex = index;
            LeftButton.SetActive(false);
            RightButton.SetActive(false);
        }

        /// <summary>
        /// Returns true when the team cannot usefully take more heroes. That is the case when the
        /// bag holds fewer than NumHeroes - 1 heroes, when the active team is already full, or when
        /// the remaining cost is below the cheapest bag hero not already in the team. For example,
        /// with a player cost of 50 and a team total of 42, 8 is left; if the cheapest outside hero
        /// costs 10, this returns true. If every bag hero is already in the team, min_cost stays
        /// int.MaxValue and this returns true.
        /// </summary>
        bool IsFullTeam()
        {
            int bag_count = BagSystem.Instance.BagInfoObject.HeroList.Count;
            if(bag_count < TeamInfo.NumHeroes - 1)
                return true;

            if(TeamSystem.Instance.GetActiveTeam().IsFullTeam())
                return true;

            int min_cost = int.MaxValue;
            TeamInfo team_info = TeamSystem.Instance.GetActiveTeam();
            foreach(HeroInfo info in BagSystem.Instance.BagInfoObject.HeroList)
            {
                if(min_cost > info.Cost && !team_info.ContainsMember(info.GUID))
                {
                    min_cost = info.Cost;
                }
            }

            int left_cost = PlayerSystem.Instance.PlayerInfo.Cost - (int)team_info.TotalCost;

            return left_cost < min_cost;
        }

        public void OnClickFightButton()
        {
            AudioManager.Instance.PlaySound("Button", 1.0f, true);
            // A full bag blocks the battle before any team check or server call is made.
            if(BagSystem.Instance.IsBagFull())
            {
                UIUtility.ShowOKPage("id_mail_box_page_inventory_full_ok_title", "id_mail_box_page_inventory_full_ok_content", null);
                return;
            }
            
            // A team that could still take more heroes only asks for confirmation; choosing yes
            // continues through StartEnterLevel.
            if(!IsFullTeam())
            {
                UIUtility.ShowYesNoPage("id_gobattle_notfullteam_msg_title", 
                                        "id_gobattle_notfullteam_msg_body", string.Empty, 
                                        MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                                        StartEnterLevel);
            }
            else
            {
                StartEnterLevel();
            }
        }

        private void StartEnterLevel()
        {
            ServerConnection connection = null;
            try
            {
                // Team syncing can throw VerifyTeamDataException; when it returns no connection,
                // the level is entered at once without waiting for a server reply.
                connection = TeamSystem.Instance.SyncTeams();
                if(connection != null)
                {
                    // Handlers are added with +=, so any handlers already on the connection stay
                    // attached.
                    connection.ConnectionSucceededHandler += delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        EnterLevel();
                        AudioManager.Instance.PlaySound(AudioManager.EventType.GameStartPressed);
                    };
                    connection.ConnectionFailedHandler += OnConnectionFailed;
                    connection.ConnectionTimeOutHandler += OnConnectionTimeOut;
                }
                else
                {
                    EnterLevel();
                    AudioManager.Instance.PlaySound(AudioManager.EventType.GameStartPressed);
                }
            }
            catch(TeamInfo.VerifyTeamDataException e)
            {
                // On a failed team check, pending page tasks are cleared, the error text is shown
                // and the helper is assigned again.
                if(PageSystem != null)
                    PageSystem.ClearNotProcessingTasks();
                UIUtility.ShowOKPage("id_error", e.ToString(), null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                
                FriendInfo friend = FriendSystem.Instance.GetHelper(PageID);
                TeamSystem.Instance.AssignHelperToTeams(friend);
            }
        }
        
        private void EnterLevel()
        {
            // Queues the current level's content; the page moves on only through EnterLevelReady,
            // which runs when the content manager reports that loading is complete.
            ContentManager.Instance.AddLoadContent(LevelSystem.Instance.Level.id, 24, true);
            ContentManager.Instance.notifyLoadComplete += EnterLevelReady;
            // The loading page is shown only when LoadGo returns true; EnterLevelReady hides it in
            // either case.
            if(ContentManager.Instance.LoadGo(true))
            {
                UIUtility.ShowLoadingPage(true);
            }
        }

        private void EnterLevelReady()
        {
            UIUtility.ShowLoadingPage(false);
            // Nothing is sent if the page is no longer attached to a page system.
            if(null != PageSystem)
            {
                FriendInfo friend = FriendSystem.Instance.GetHelper(PageID);
                TeamSystem.Instance.AssignHelperToTeams(friend);

                // Saves game data and the recovery snapshot before the request is sent, so that
                // state exists even if the enter-level reply never arrives.
                GameDataParser.Instance.SaveToPlayerPrefs();

                GameRecoveryManager.Instance.SerializeWhenRequestEnterLevel();

                RequestEnterLevel enter_level = new RequestEnterLevel(LevelSystem.Instance.LevelID, friend);

                ServerConnection connection = ServerConnection.CreateServerConnectionUI(enter_level);
                if(null != connection)
                {
                    // The retry counter is a local that the closure captures, so each enter-level
                    // request gets its own two timeout retries. Only error IDs of zero or below
                    // are retried.
                    int retry_counter = 0;
                    connection.CanConnectionFailedRetryHandler = delegate(int errorID)
                    {
                        return errorID <= 0;
                    };
                    connection.CanTimeOutRetryHandler = delegate()
                    {
                        retry_counter ++;
                        return retry_counter < 3;
                    };
                    connection.UpdateRetryConnectionMessageHandler = delegate (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                    {
                        // Only the heading of the retry message box is changed; the rest of the
                        // box stays at its defaults.
                        messageboxOption.heading = "id_go_battle_page_retry_connection_title";
                    };
                    connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                    {
                        if(packetGroup2 != null)
                        {
                            if(packetGroup2.Contains<LevelInfoPacket>())
                            {
                                // The reply sets difficulty and bonus rate before the level is
                                // built, and the level status is updated after it.
                                ReplyEnterLevelSchema replyEnterLevelSchema = packetGroup2.ReplyPacket<LevelInfoPacket>().Data;
                                LevelSystem.Instance.Difficulty = replyEnterLevelSchema.Difficulty;
                                LevelSystem.Instance.BonusRate = replyEnterLevelSchema.BonusRate;
                                LevelSystem.Instance.BuildCurrentLevel(replyEnterLevelSchema);
                                LevelSystem.Instance.UpdateLevelStatus(LevelSystem.Instance.LevelID, false);
                                LevelSystem.Instance.HasMinusedPrincipal = true;

                                // Gameplay starts after a 0.3 second wait and the fade, not inside
                                // this handler.
                                StartCoroutine(WaitToEnterGamePlay(0.3f));

                                AnalyticsManager.SendHelperEvent(friend);
                                AnalyticsManager.SendUsedCharacterEvent();
                            }
                        }
                    };
                }
                else
                    Debug.LogError("RequestEnterLevel error");
            }
        }
        
        private IEnumerator WaitToEnterGamePlay(float time)
        {
            // Waits for the end of the frame first, then disables page buttons so nothing can be
            // pressed during the delay and fade. With Time.time at 10.0 and time 0.3, the wait
            // ends at 10.3.
            yield return new WaitForEndOfFrame();
            float stop_time = Time.time + time;
            UIPageManager.Instance.EnalbePageButtons(false);
            while(Time.time < stop_time)
                yield return null;
            if(RootAnimator != null)
            {
                RootAnimator.enabled = true;
                // Plays the fade-out from its start on layer 0. The single yield that follows lets
                // the animator switch states, so that the normalizedTime read afterwards belongs
                // to the fade.
                RootAnimator.Play(UIUtility.UI_ROOT_ANIMATOR_STATE_SCENE_FADE_OUT, 0, 0);
                yield return null;
                AnimatorStateInfo state = RootAnimator.GetCurrentAnimatorStateInfo(0);
                while(state.normalizedTime < 1.0f)
                {
                    yield return null;
                    state = RootAnimator.GetCurrentAnimatorStateInfo(0);
                }
                // The animator is turned off once the fade has finished; without a RootAnimator,
                // the level starts right after the delay.
                RootAnimator.enabled = false;
            }
            LevelSystem.Instance.Play();
        }

        public override void PageEnd()
        {
            // Marks the end process as pending; the connection handlers, or the branches below,
            // set both flags when it settles.
            EndProcessDone = false;
            EndProcessResult = false;
            ServerConnection connection = null;
            // The helper is removed before syncing, so the synced teams never contain it.
            TeamSystem.Instance.ClearHelperFromTeams();
            try
            {
                connection = TeamSystem.Instance.SyncTeams();
                if(connection != null)
                {
                    connection.ConnectionSucceededHandler += OnConnectionSucceeded;
                    connection.ConnectionFailedHandler += OnConnectionFailed;
                    connection.ConnectionTimeOutHandler += OnConnectionTimeOut;
                }
                else
                {
                    EndProcessResult = true;
                    EndProcessDone = true;
                }
                // Runs whether or not a connection was made, but is skipped when the sync throws.
                TeamSystem.Instance.ResetHelperSlot();
            }
            catch(TeamInfo.VerifyTeamDataException e)
            {
                if(PageSystem != null)
                    PageSystem.ClearNotProcessingTasks();

                // A failed team check ends the process as unsuccessful and puts the helper back,
                // because the page stays open.
                EndProcessResult = false;
                EndProcessDone = true;
                UIUtility.ShowOKPage("id_error", e.ToString(), null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                
                FriendInfo friend = FriendSystem.Instance.GetHelper(PageID);
                TeamSystem.Instance.AssignHelperToTeams(friend);
            }
        }
        
        private void OnConnectionFailed(int erroID, string erroMessage)
        {
            // Failure and timeout both clear pending page tasks and report an unsuccessful end.
            if(PageSystem != null)
                PageSystem.ClearNotProcessingTasks();
            EndProcessResult = false;
            EndProcessDone = true;
        }
        
        private void OnConnectionSucceeded(ServerRepliedPacketGroup packetGroup)
        {
            // Only a successful sync clears the temporary team before reporting success.
            TeamSystem.Instance.ClearTempTeam();
            EndProcessResult = true;
            EndProcessDone = true;
        }
        
        private void OnConnectionTimeOut()
        {
            if(PageSystem != null)
                PageSystem.ClearNotProcessingTasks();
            EndProcessResult = false;
            EndProcessDone = true;
        }

        public override void ReActivePage()
        {
            base.ReActivePage();     
            // Refreshes the team display on return, since another page may have changed the teams.
            if(this.TeamUI != null)
            {
                this.TeamUI.UpdateTeamInfo();
            }
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem page_system = this.PageSystem as ContentPageSystem;
            if(page_system != null)
            {
                page_system.ResetMainMenuButtons();
                page_system.BackButton.SetActive(true);
                // Unlike the friend search page, this page also turns the title on explicitly.
                page_system.Title.SetActive(true);
                page_system.SetTitleLocalizationID("id_title_gobattlepage");
            }
        }
    }
}
