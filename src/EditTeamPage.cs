/*
 * Page that hosts TeamUI for editing teams, or for choosing one before a level when a LevelPage is
 * in the page system. On init a coroutine waits for the team system, then clears helpers from all
 * teams, binds TeamUI's team-change callback and sets the title and menu buttons. Each team change
 * updates the title, the side buttons and TeamSystem's ActiveTeamIndex, saving the previous index
 * in TempActiveTeamIndex the first time. Leaving the page syncs the teams to the server, and the
 * connection handlers report completion through EndProcessResult and EndProcessDone.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EditTeamPage : UIPage
    {
        public TeamUI TeamUI;

        public GameObject LeftButton;
        public Text LeftButtonText;
        public GameObject RightButton;
        public Text RightButtonText;
        public Text NextButtonText;
        
        /// <summary>
        /// Retries used so far in the team sync; reset when loading finishes and compared against
        /// m_RetryCount.
        /// </summary>
        private int m_AttemptingRetryTimes;
        private int m_RetryCount = 3;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // Select mode applies when a LevelPage exists in the same page system; it sets the
            // next-button label, the target page and the back button.
            m_IsSelectTeam = PageSystem.GetPage<LevelPage>() != null;
            if (NextButtonText != null)
                NextButtonText.text = m_IsSelectTeam ? SSLocalization.Instance.GetString("id_title_levelfriendpage") : SSLocalization.Instance.GetString("id_editteampage_edit_button");

            StartCoroutine(WaitForBagReady());
        }

        IEnumerator WaitForBagReady()
        {
            // The loading page appears only if the bag is not ready, while the wait itself polls
            // team-system readiness once per frame.
            UIUtility.ShowLoadingPage(!BagSystem.Instance.IsReady);

            while (!TeamSystem.Instance.IsTeamSystemReady)
            {
                yield return null;
            }
            UIUtility.ShowLoadingPage(false);

            InitPageData();
            m_AttemptingRetryTimes = 0;
            SetOuterButtons();
        }

        private void InitPageData()
        {
            TeamSystem.Instance.ClearHelperFromTeams();

            if (this.TeamUI != null)
            {
                this.TeamUI.InitPageData();
                this.TeamUI.OnTeamIndexChange = OnTeamIndexChange;
                // Called once directly so the title and side buttons match the initial team before
                // any change event.
                this.OnTeamIndexChange(this.TeamUI.CurrentTeamIndex);
            }
        }

        void OnTeamIndexChange(int index)
        {
            ContentPageSystem cps = PageSystem as ContentPageSystem;
            if (cps != null)
            {
                // The title shows the 1-based team number, so index 0 appears as 1.
                cps.SetTitleLocalizationID("id_title_editteampage_teamnumber", (index + 1).ToString());
            }

            // A negative TempActiveTeamIndex means no original index has been saved yet; only the
            // first change stores it.
            if (TeamSystem.Instance.TempActiveTeamIndex < 0)
            {
                TeamSystem.Instance.TempActiveTeamIndex = TeamSystem.Instance.ActiveTeamIndex;
            }
            TeamSystem.Instance.ActiveTeamIndex = index;
            SetChangeTeamButtonText();
        }

        /// <summary>
        /// Returns true when verification passes; otherwise shows the exception text in an error
        /// box and returns false.
        /// </summary>
        private bool IsValidTeam()
        {
            try
            {
                TeamSystem.Instance.VerifyEditedTeams();

                return true;
            }
            catch (TeamInfo.VerifyTeamDataException e)
            {
                UIUtility.ShowOKPage("id_error", e.ToString(),
                    null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }

            return false;
        }

        private bool m_IsSelectTeam = false;

        public void OnClickEditTeamButton()
        {
            if (PageSystem != null && IsValidTeam())
            {
                if (m_IsSelectTeam)
                {
                    // Select mode goes on to friend selection with "id:" plus this page's ID; edit
                    // mode opens TeamMemberPage with the current team.
                    PageSystem.PushPage("LevelFriendPage", "id:" + this.PageID);
                }
                else
                {
                    ArrayList content = new ArrayList();
                    content.Add(this.TeamUI.CurrentTeam);
                    PageSystem.PushPage("TeamMemberPage", "TeamMemberPage", false, content, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
                }

                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }

        /// <summary>
        /// Both flags start false so the page system waits; a null sender means nothing was sent
        /// and the page ends with success at once. A verification exception clears pending tasks
        /// and ends with failure.
        /// </summary>
        public override void PageEnd()
        {
            EndProcessResult = false;
            EndProcessDone = false;

            ServerConnection sender = null;

            try
            {
                sender = TeamSystem.Instance.SyncTeams();

                if (sender != null)
                {
                    sender.UpdateRetryConnectionMessageHandler += OnShowingRetryMessage;
                    sender.UpdateTimeOutMessageHandler += OnShowingTimeOutMessage;
                    sender.CanConnectionFailedRetryHandler += OnConnectionRetried;
                    sender.ConnectionSucceededHandler += OnConnectionSucceeded;
                    sender.ConnectionFailedHandler += OnConnectionFailed;
                    sender.ConnectionTimeOutHandler += OnConnectionTimeOut;
                }
                else
                {
                    EndProcessResult = true;
                    EndProcessDone = true;
                }

            }
            catch (TeamInfo.VerifyTeamDataException e)
            {
                if (PageSystem != null)
                {
                    PageSystem.ClearNotProcessingTasks();
                }

                EndProcessResult = false;
                EndProcessDone = true;

                UIUtility.ShowOKPage("id_error", e.ToString(),
                    null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
        }

        private void OnShowingRetryMessage(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void OnShowingTimeOutMessage(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        /// <summary>
        /// Allows m_RetryCount retries: with 3, calls one to three return true and the fourth
        /// false.
        /// </summary>
        private bool OnConnectionRetried(int errorID)
        {
            return (++m_AttemptingRetryTimes) <= m_RetryCount;
        }

        /// <summary>
        /// Reports done, then switches to ReloginPage with queued tasks enabled only for that
        /// switch.
        /// </summary>
        private void OnConnectionFailed(int erroID, string erroMessage)
        {
            EndProcessResult = true;
            EndProcessDone = true;

            PageSystem.EnableQueuedTask = true;
            PageSystem.SwitchPage("ReloginPage");
            PageSystem.EnableQueuedTask = false;
        }

        /// <summary>
        /// The temporary team snapshot is cleared only after the server accepts the sync.
        /// </summary>
        private void OnConnectionSucceeded(ServerRepliedPacketGroup packetGroup)
        {
            TeamSystem.Instance.ClearTempTeam();

            EndProcessResult = true;
            EndProcessDone = true;
        }

        /// <summary>
        /// A timeout drops pending page tasks and ends with failure.
        /// </summary>
        private void OnConnectionTimeOut()
        {
            if (PageSystem != null)
            {
                PageSystem.ClearNotProcessingTasks();
            }

            EndProcessResult = false;
            EndProcessDone = true;
        }

        /// <summary>
        /// On return from a child page the team is redrawn, since members may have changed there,
        /// and the outer buttons are restored.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();

            if (this.TeamUI != null)
            {
                this.TeamUI.UpdateTeamInfo();
            }

            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PageSystem.PopPage();
        }

        /// <summary>
        /// Side buttons name the neighbouring teams with 1-based numbers: at index 1 of 3 teams,
        /// left shows team 1 (the index) and right shows team 3 (index + 2).
        /// </summary>
        private void SetChangeTeamButtonText()
        {
            string localText = SSLocalization.Instance.GetString("id_shared_team_index_0");
            int teamIndex = this.TeamUI.CurrentTeamIndex;
            if (this.TeamUI.TeamCount > 1 && teamIndex > 0)
            {
                LeftButton.SetActive(true);
                LeftButtonText.text = string.Format(localText, teamIndex.ToString());
            }
            else
            {
                LeftButton.SetActive(false);
            }
            if (this.TeamUI.TeamCount > 1 && teamIndex < this.TeamUI.TeamCount - 1)
            {
                RightButton.SetActive(true);
                RightButtonText.text = string.Format(localText, (teamIndex + 2).ToString());

                PageEdgeRightButton pr = RightButton.GetComponent<PageEdgeRightButton>();
                if (null != pr)
                {
                    pr.ShowSortOption();
                }
            }
            else
            {
                RightButton.SetActive(false);
            }
        }

        private void SetOuterButtons()
        {
            ContentPageSystem cps = PageSystem as ContentPageSystem;
            if (cps != null)
            {
                cps.ResetMainMenuButtons();
                // The back button is shown only in select mode.
                cps.BackButton.SetActive(m_IsSelectTeam);
                cps.Title.SetActive(true);

                cps.SetTitleLocalizationID("id_title_editteampage_teamnumber", (TeamUI.CurrentTeamIndex + 1).ToString());
            }
        }
    }
}
