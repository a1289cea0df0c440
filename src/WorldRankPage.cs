/*
 * Shows the world challenge ranking for the current act, with a second tab for the rank reward
 * table. InitPageContent starts WaitForReady, which shows a loading page until async content
 * loading ends. It then fills the reward list from the act's rank data and the ranking from the
 * list cached in WorldChallengeSystem. After that it asks the server for a fresh ranking when the
 * act allows it, and a successful reply rebuilds the ranking and the player's rank. The page opens
 * on the ranking tab.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class WorldRankPage : UIPage
    {
        public Text RankPoint;
        public GameObject RankListObj;
        public VerticalInfiniteScrollWindow RankList;

        public GameObject RewardListObj;
        public VerticalInfiniteScrollWindow RewardList;

        public ImageSpriteLoader RewardButtonImage;
        public Button RewardButton;

        public ImageSpriteLoader RankButtonImage;
        public Button RankButton;

        /// <summary>
        /// Counts timeout retries of the ranking request. It is reset when the connection is
        /// created and counted up in CanTimeOutRetryDelegate.
        /// </summary>
        private int m_RetryCounter = 0;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // Setup runs in a coroutine so it can wait for loading across frames.
            StartCoroutine(WaitForReady());
        }

        /// <summary>
        /// Polls once per frame. The loading page is shown only if loading is still running on
        /// entry, and it is hidden in either case once loading ends.
        /// </summary>
        protected IEnumerator WaitForReady()
        {
            // 显示加载页面.
            UIUtility.ShowLoadingPage(ContentManager.Instance.IsAsyncLoading);
            while (ContentManager.Instance.IsAsyncLoading)
            {
                yield return null;
            }
            UIUtility.ShowLoadingPage(false);

            // STEP 1 - 选_择_正_确_的_act.
            if (LevelSystem.Instance.Act != null && LevelSystem.Instance.Act.type == 1)
            {
                LevelFlowContent.LevelAct.ChallengeData cd = LevelSystem.Instance.Act.challenge;
                {
                    if (cd != null)
                    {
                        // 排名奖励表.
                        if (RewardList != null)
                        {
                            RewardList.Init(LevelSystem.Instance.Act.challenge.rank, OnRewardListItemUpdate);
                        }
                    }
                }
            }

            // STEP 2 - 选_择_正_确_的_act_排_行_榜_.
            if (WorldChallengeSystem.Instance.CurrentAct != null)
            {
                // The cached ranking is shown before the request is sent. Without a cached list,
                // the ranking stays uninitialized until a reply arrives.
                if (RankList != null && WorldChallengeSystem.Instance.CurrentAct.RankList != null)
                {
                    RankList.Init(WorldChallengeSystem.Instance.CurrentAct.RankList, OnRankListItemUpdate);
                    // Set right after Init; the item callback sets the same top padding again.
                    RankList.GridLayoutGroup.padding.top = 20;
                }

                UpdateRankPoint();
            }

            // STEP 3 - 去_读_取_排_行_榜.
            RequestWorldChallengeRankData();

            SetOuterButtons();
            OnRankListButtonClick();
        }

        // 当前排名.
        private void UpdateRankPoint()
        {
            if (RankPoint != null)
            {
                // Any rank not above zero shows the localized no-rank text, as on the challenge
                // page.
                if (WorldChallengeSystem.Instance.CurrentAct.PlayerRank > 0u)
                {
                    RankPoint.text = WorldChallengeSystem.Instance.CurrentAct.PlayerRank.ToString();
                }
                else
                {
                    RankPoint.text = SSLocalization.Instance.GetString("id_worldchallenge_no_rank");
                }
            }
        }

        /// <summary>
        /// Same tab pattern as the reward page: the chosen button turns green and is disabled, the
        /// other is reset and enabled, and the reward list's size is refreshed.
        /// </summary>
        public void OnRewardListButtonClick()
        {
            if (RankListObj != null)
            {
                RankListObj.SetActive(false);
            }

            if (RewardListObj != null)
            {
                RewardListObj.SetActive(true);
            }

            if (RewardButtonImage != null)
            {
                RewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
                RewardButtonImage.LoadImage();
            }

            if (RewardButton != null)
            {
                RewardButton.enabled = false;
            }

            if (RankButtonImage != null)
            {
                RankButtonImage.SpriteName = SpriteManager.Instance.BUTTON_OFF;
                RankButtonImage.LoadImage();
            }

            if (RankButton != null)
            {
                RankButton.enabled = true;
            }

            if (RewardList != null)
            {
                RewardList.UpdateContentRectSize();
            }
        }

        /// <summary>
        /// Selects the ranking tab; unlike the reward tab, it refreshes no list size.
        /// </summary>
        public void OnRankListButtonClick()
        {
            if (RankListObj != null)
            {
                RankListObj.SetActive(true);
            }

            if (RewardListObj != null)
            {
                RewardListObj.SetActive(false);
            }

            if (RewardButtonImage != null)
            {
                RewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_OFF;
                RewardButtonImage.LoadImage();
            }

            if (RewardButton != null)
            {
                RewardButton.enabled = true;
            }

            if (RankButtonImage != null)
            {
                RankButtonImage.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
                RankButtonImage.LoadImage();
            }
            if (RankButton != null)
            {
                RankButton.enabled = false;
            }
        }

        private void OnRankListItemUpdate(int index, GameObject obj)
        {
            // index refers to the cached RankList that the list was last initialized with.
            WorldChallengeRankPlayer item = WorldChallengeSystem.Instance.CurrentAct.RankList[index];
            RankItem rank = obj.GetComponent<RankItem>();
            if (rank != null)
            {
                rank.UpdateUI(item);
            }

            if (RankList != null)
            {
                RankList.GridLayoutGroup.padding.top = 20;
            }
        }

        /// <summary>
        /// 列_表_更_新_.
        /// 
        /// </summary>
        private void OnRewardListItemUpdate(int index, GameObject obj)
        {
            // Rank labels come from consecutive thresholds. The first row shows its own value. A
            // row whose value is more than one above the previous row's shows a span, so values 3
            // then 10 give "4 ~ 10", while 3 then 4 give just "4".
            LevelFlowContent.LevelAct.ChallengeData.ChallengeRankItem rankitem = LevelSystem.Instance.Act.challenge.rank[index];
            LevelFlowContent.LevelAct.ChallengeData.ChallengeRankItem lastrankitem = null;
            if (index > 0)
            {
                lastrankitem = LevelSystem.Instance.Act.challenge.rank[index - 1];
            }

            RewardItem reward = obj.GetComponent<RewardItem>();
            if (reward != null)
            {
                reward.DragTranslator.InfiniteScrollWindow = RewardList;
                string s = string.Format("{0}", rankitem.value.ToString());
                if (lastrankitem != null)
                {
                    if (rankitem.value - lastrankitem.value > 1)
                    {
                        s = string.Format("{0} ~ {1}", (lastrankitem.value + 1).ToString(), rankitem.value.ToString());
                    }
                }
                reward.UpdateUI(rankitem, s);
                // Rank rewards are never marked as cleared here.
                reward.SetClear(false);
            }
        }

        #region Handle Public Page Methods ==============================================================================

        /// <summary>
        /// Only the title and back button are reapplied; the ranking is not requested again.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            if (PageSystem != null)
            {
                // Pops this page and shows the menu again. The back sound plays even without a
                // page system.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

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


        #region Wroldkrank ==============================================================================================

        /// <summary>
        /// 全_服_排_行_榜_报_文_.
        /// 
        /// </summary>
        private void RequestWorldChallengeRankData()
        {
            // Needs both a current challenge act and permission to refresh the ranking; otherwise
            // no request is built and no sound plays.
            if (WorldChallengeSystem.Instance.CurrentAct != null && WorldChallengeSystem.Instance.CurrentAct.CanUpdateRankList)
            {
                ServerConnection serverConnection = null;

                // 请求排行榜数据包.
                RequestWorldChallengeRank req = new RequestWorldChallengeRank();
                req.ActID = WorldChallengeSystem.Instance.CurrentActID;
                serverConnection = ServerConnection.CreateServerConnectionUI(req, null);

                if (serverConnection != null)
                {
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
            // The list and the own rank are rebuilt from the ranking the reply stored in the system.
            // The padding is restored by the item callback.
            if (WorldChallengeSystem.Instance.CurrentAct != null && RankList != null && WorldChallengeSystem.Instance.CurrentAct.RankList != null)
            {
                RankList.Init(WorldChallengeSystem.Instance.CurrentAct.RankList, OnRankListItemUpdate);
            }
            if (WorldChallengeSystem.Instance.CurrentAct != null)
                UpdateRankPoint();
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Retries only for error ids of zero or below.
            return errorID > 0 ? false : true;
        }

        private bool CanTimeOutRetryDelegate()
        {
            // Incremented before the test, so it retries after the first and second timeouts and
            // stops at the third.
            m_RetryCounter++;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void UpdateRetryConnectionMessageDelegateReadMail(int errorID, string errorMessage,
            ref ServerConnection.MessageBoxOption messageboxOption)
        {
            // Only the heading changes, to this page's own localization key.
            messageboxOption.heading = "id_world_rank_page_retry_connection_title";
        }

        #endregion
    }
}
