/*
 * Runs the world challenge page for one act. InitPageContent picks the act from the last
 * dash-separated part of PageID, queues its content for loading and waits for the load-complete
 * notice. UpdatePageData then fills the UI from the state cached in WorldChallengeSystem, requests
 * fresh level data once no result page is open, and sets the shared title and back button. A
 * successful reply refreshes the UI again. Tapping a level opens the friend page for it, first
 * asking for stamina when the level can't start yet.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
   
    public class WorldChallengePage : UIPage
    {
        public Text Title;
        public Text PlayerRank;
        public Text PlayerPoint;
        public Text NextReward;
        /// <summary>
        /// Filled through fillAmount with the share of the current reward range already earned, as
        /// computed in UpdateUI.
        /// </summary>
        public Image NextRewardBar;
        public Text NextRewardPrecent;
        public Image Zone1;
        public Image Zone2;
        /// <summary>
        /// Entries for the act's two challenge levels. Each may carry a WorldChallengeLevelItem
        /// that shows difficulty and points.
        /// </summary>
        public LevelItem LevelA;
        public LevelItem LevelB;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // STEP 1 - 选择正确的act.
            string[] pidInfos = PageID.Split('-');
            if (pidInfos != null && pidInfos.Length > 0)
            {
                // A PageID ending in "-12" selects act 12. A last part that isn't a number leaves
                // LevelSystem's current act as it was.
                string value = pidInfos[pidInfos.Length - 1];
                int actid = 0;
                if (int.TryParse(value, out actid))
                {
                    if (LevelSystem.Instance.Faction != null)
                    {
                        // Find yields null when no act has this id, which makes the check below
                        // return before any loading.
                        LevelSystem.Instance.Act = LevelSystem.Instance.Faction.acts.Find(act => act.id == actid);
                    }
                }

                if (LevelSystem.Instance.Act == null)
                {
                    // Without an act nothing is loaded and the load-complete handler is never
                    // attached, so the page stays unfilled.
                    return;
                }

                // STEP 2 - 下载资源.
                ContentManager.Instance.AddLoadAct(LevelSystem.Instance.Act.id);
                // Attached before LoadGo, so UpdatePageData is notified through notifyLoadComplete
                // once the act's content has been loaded.
                ContentManager.Instance.notifyLoadComplete += UpdatePageData;
                ContentManager.Instance.LoadGo(true);
            }
        }

        /// <summary>
        /// Shows the cached challenge state at once, then starts the coroutine that asks the server
        /// for fresh data. The success handler of that request calls UpdateUI again.
        /// </summary>
        public void UpdatePageData()
        {
            UpdateUI();
            StartCoroutine(RequestWroldChallenge());
            SetOuterButtons();
        }

        /// <summary>
        /// Opens the chapter by the act's name, then rebuilds every widget from
        /// WorldChallengeSystem.Instance.CurrentAct. Missing widgets are skipped. Nothing changes
        /// when there is no act or no current challenge act. Called after loading, after a
        /// successful reply and on reactivation.
        /// </summary>
        public void UpdateUI()
        {
            if (LevelSystem.Instance.Act != null)
            {
                WorldChallengeSystem.Instance.OpenWorldChallengeChapter(LevelSystem.Instance.Act.name);
                if (WorldChallengeSystem.Instance.CurrentAct != null)
                {
                    // 当前排名.
                    if (PlayerRank != null)
                    {
                        // A rank of zero or below means the player isn't ranked yet and shows the
                        // localized no-rank text.
                        if (WorldChallengeSystem.Instance.CurrentAct.PlayerRank > 0)
                        {
                            PlayerRank.text = WorldChallengeSystem.Instance.CurrentAct.PlayerRank.ToString();
                        }
                        else
                        {
                            PlayerRank.text = SSLocalization.Instance.GetString("id_worldchallenge_no_rank");
                        }
                    }

                    // 当前积分.
                    if (PlayerPoint != null)
                    {
                        PlayerPoint.text = WorldChallengeSystem.Instance.CurrentAct.PlayerPoint.ToString();
                    }

                    // 距离下次奖励剩余积分.
                    if (NextReward != null)
                    {
                        NextReward.text = WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint.ToString();
                    }

                    // 距离下次关卡奖励剩余积分.
                    float percent = 0;
                    // The share of the current reward range already covered. A range of 100 with
                    // 25 points still needed gives (100 - 25) / 100 = 0.75. A range of zero leaves
                    // 0, so there is never a division by it.
                    if (WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange > 0)
                    {
                        percent = ((float)WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange - (float)WorldChallengeSystem.Instance.CurrentAct.NextRewardPoint) / WorldChallengeSystem.Instance.CurrentAct.CurrentRewardLevelRange;
                    }

                    // 距离下次关卡奖励进条.
                    if (NextRewardBar != null)
                    {
                        NextRewardBar.fillAmount = percent;
                    }

                    // 距离下次关卡奖励百分比.
                    if (NextRewardPrecent != null)
                    {
                        // Truncated, not rounded: 0.756 becomes "75%".
                        NextRewardPrecent.text = string.Format("{0}%", ((int)(percent * 100)).ToString());
                    }

                    // 当前已经达到奖励等级.
                    if (Zone1 != null)
                    {
                        // Each zone shows only while its reward exists. The image arrives through
                        // the resource loader and is sized to its sprite in the callback.
                        Zone1.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null);
                        if (WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward != null)
                        {
                            string image = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.CurrentPersonalReward.image);
                            ContentResLoadManager.Instance.LoadImage(image, Zone1, delegate(Image i)
                                {
                                    i.SetNativeSize();
                                });
                        }
                    }


                    // 预计下_个_关_卡_可_以_达_到_的_等_级_.
                    if (Zone2 != null)
                    {
                        Zone2.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null);
                        if (WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward != null)
                        {
                            string image = ContentManager.Instance.GetImageName(WorldChallengeSystem.Instance.CurrentAct.NextPersonalReward.image);
                            ContentResLoadManager.Instance.LoadImage(image, Zone2, delegate(Image i)
                                {
                                    i.SetNativeSize();
                                });
                        }
                    }

                    // 检查当前的的Act是否已经在显示时间.
                    bool actOk = LevelSystem.Instance.CanShowChallengeLevel(LevelSystem.Instance.Act);

                    // 关_卡_1.
                    if (LevelA != null)
                    {
                        // Visibility finally follows actOk at the end of this block.
                        // SetLevelDetail and the item's UpdateUI still receive LevelA when it is
                        // null, and the item's UpdateUI ignores a null level.
                        LevelA.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.LevelA != null);
                        LevelA.SetLevelDetail(WorldChallengeSystem.Instance.CurrentAct.LevelA);
                        WorldChallengeLevelItem levelitem = LevelA.GetComponent<WorldChallengeLevelItem>();
                        if (levelitem != null)
                        {
                            levelitem.UpdateUI(WorldChallengeSystem.Instance.CurrentAct.LevelA);
                        }
                        LevelA.gameObject.SetActive(actOk);
                    }

                    // 关_卡_2.
                    if (LevelB != null)
                    {
                        // Same steps as level 1, for LevelB.
                        LevelB.gameObject.SetActive(WorldChallengeSystem.Instance.CurrentAct.LevelB != null);
                        LevelB.SetLevelDetail(WorldChallengeSystem.Instance.CurrentAct.LevelB);
                        WorldChallengeLevelItem levelitem = LevelB.GetComponent<WorldChallengeLevelItem>();
                        if (levelitem != null)
                        {
                            levelitem.UpdateUI(WorldChallengeSystem.Instance.CurrentAct.LevelB);
                        }
                        LevelB.gameObject.SetActive(actOk);
                    }
                }
            }
        }

        /// <summary>
        /// Both navigation handlers push their page with the menu hidden. They play the back-click
        /// sound even when there is no page system.
        /// </summary>
        public void OnWorldRankingClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("WorldRankPage", "WorldRankPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        public void OnPointRewardClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("WorldChallengeRewardPage", "WorldChallengeRewardPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        /// <summary>
        /// The friend page id is this page's id plus the level id, so a PageID ending in "-12" with
        /// LevelAID 3 gives an id ending in "-12-3".
        /// </summary>
        public void OnLevelAClick()
        {
            if (LevelA.IsTriggerable)
            {
                PushPage("LevelFriendPage", string.Format("{0}-{1}", PageID, WorldChallengeSystem.Instance.CurrentAct.LevelAID.ToString()));
            }
            else
            {
                // If the level cannot be started yet, the player is asked to restore stamina, and
                // the level page opens only from the callback, once the level can be started.
                LevelA.AskForRestoreStamina(delegate
                    {
                        if (LevelA.IsTriggerable)
                            PushPage("LevelFriendPage", string.Format("{0}-{1}", PageID, WorldChallengeSystem.Instance.CurrentAct.LevelAID.ToString()));
                    });
            }
        }

        /// <summary>
        /// Mirrors OnLevelAClick for LevelB, including the stamina prompt whose callback checks
        /// again before pushing.
        /// </summary>
        public void OnLevelBClick()
        {
            if (LevelB.IsTriggerable)
            {
                PushPage("LevelFriendPage", string.Format("{0}-{1}", PageID, WorldChallengeSystem.Instance.CurrentAct.LevelBID.ToString()));
            }
            else
            {
                LevelB.AskForRestoreStamina(delegate
                    {
                        if (LevelB.IsTriggerable)
                            PushPage("LevelFriendPage", string.Format("{0}-{1}", PageID, WorldChallengeSystem.Instance.CurrentAct.LevelBID.ToString()));
                    });
            }
        }


        #region Wroldkick ===============================================================================================
        /// <summary>
        /// Waits frame by frame while a ResultPage is open, then sends the request. With no result
        /// page open, it sends during the StartCoroutine call itself.
        /// </summary>
        private System.Collections.IEnumerator RequestWroldChallenge()
        {
            while (UIPageManager.Instance.GetPage<ResultPage>() != null)
            {
                yield return null;
            }
            RequestWorldChallengeData();
        }

        /// <summary>
        /// Counts timeout retries for the current request. It is reset to zero each time a
        /// connection is created and counted up by CanTimeOutRetryDelegate.
        /// </summary>
        private int m_RetryCounter = 0;

        private void RequestWorldChallengeData()
        {
            // Without a current challenge act, no request is built and no sound plays.
            if (WorldChallengeSystem.Instance.CurrentAct != null)
            {
                ServerConnection serverConnection = null;

                //	Init up the request packet.
                RequestWorldChallengeLevel wrcr = new RequestWorldChallengeLevel();
                // CanUpdateLevel is read before SetLevelTimer runs, so the packet carries the
                // value from before the timer is set.
                wrcr.UpdateLevel = WorldChallengeSystem.Instance.CurrentAct.CanUpdateLevel;
                WorldChallengeSystem.Instance.CurrentAct.SetLevelTimer();
                wrcr.ActID = WorldChallengeSystem.Instance.CurrentActID;
                //send request to server
                serverConnection = ServerConnection.CreateServerConnectionUI(wrcr, null);

                if (serverConnection != null)
                {
                    // Handlers are attached only when a connection object was created. With null,
                    // the page gets no reply callbacks, though the sound below still plays.
                    m_RetryCounter = 0;
                    serverConnection.ConnectionSucceededHandler = new ServerConnection.ConnectionSucceededDelegate(ConnectionSucceededDelegate);
                    serverConnection.ConnectionFailedHandler = new ServerConnection.ConnectionFailedDelegate(ConnectionFailedDelegate);
                    serverConnection.ConnectionTimeOutHandler = new ServerConnection.ConnectionTimeOutDelegate(ConnectionTimeOutDelegate);
                    serverConnection.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate(CanConnectionFailedRetryDelegate);
                    serverConnection.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate(CanTimeOutRetryDelegate);
                    serverConnection.UpdateRetryConnectionMessageHandler = new ServerConnection.UpdateRetryConnectionMessageDelegate(UpdateRetryConnectionMessageDelegateReadMail);
                    serverConnection.UpdateTimeOutMessageHandler = new ServerConnection.UpdateTimeOutMessageDelegate(UpdateTimeOutMessageDelegate);
                }

                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            // STEP 2 - 更新UI.
            UpdateUI();
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Retries only for error ids of zero or below; any positive id ends the attempt.
            return errorID > 0 ? false : true;
        }

        private bool CanTimeOutRetryDelegate()
        {
            // Counted before the test, so the first and second timeouts allow a retry and the
            // third stops, giving at most two retries per request.
            m_RetryCounter++;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }
        private void UpdateRetryConnectionMessageDelegateReadMail(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            // Only the heading is replaced, with this page's localization key; the other message
            // box options stay as passed in.
            messageboxOption.heading = "id_world_challenge_page_retry_connection_title";
        }


        #endregion

        #region Handle Public Page Methods ==============================================================================

        /// <summary>
        /// Refreshes from the cached state without sending a new server request.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            UpdateUI();
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        /// <summary>
        /// Acts only when the page system is a ContentPageSystem. It resets the main menu buttons,
        /// then shows the back button and the world challenge title.
        /// </summary>
        private void SetOuterButtons()
        {
            ContentPageSystem ps = PageSystem as ContentPageSystem;
            if (ps != null)
            {
                ps.ResetMainMenuButtons();
                ps.BackButton.SetActive(true);
                ps.Title.SetActive(true);
                ps.SetTitleLocalizationID("id_title_worldchallenge");
            }
        }

        #endregion
    }
}
