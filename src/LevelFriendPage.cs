/*
 * Lists friend helpers the player can take into the chosen level and lets the player reset used
 * helpers by watching an ad. InitPageContent marks the page uninitialized and starts a helper sync
 * for the active team, and success, failure, timeout or a missing connection all lead to InitData.
 * InitData's coroutine waits until FriendSystem is ready, picks the level from PageID, fills the
 * scroll list and sets the edge buttons, then marks the page initialized. Update keeps the wake-up
 * button in step with ad availability every frame, and a finished ad triggers a server reset and a
 * rebuild of the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{
    public class LevelFriendPage : UIPage
    {
        public ScrollWindow ScrollWindow;

        public string ScrollWindowReferPage = string.Empty;

        public Button Story;
        public Text StoryText;
        public string StoryReferPage = string.Empty;

        /// <summary>
        /// Ad placement id used both for the availability check and for the ad that the wake-up
        /// button shows.
        /// </summary>
        protected readonly int m_AdsToWakeUpFriends = 4;

        /// <summary>
        /// When false, the next successful sync first chains a friend-list sync before the page is
        /// built. It starts as true, so the first success goes straight to InitData.
        /// </summary>
        private bool m_IsFriendSync = true;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // Stays false until WaitForReady has built the list.
            IsInitialized = false;
            FriendSystem.Instance.FilterOutStrangerList();

            ServerConnection connection_2 = FriendSystem.Instance.SyncFriendHelperList(
                                            TeamSystem.Instance.GetActiveTeam().TeamCharacterIDs);

            // A null connection means no request was sent, so the page is built from the current
            // data.
            if (null != connection_2)
            {
                // The handlers are added with +=, so any handlers already on the connection still
                // run.
                connection_2.ConnectionSucceededHandler += ConnectionSucceededDelegate;
                connection_2.ConnectionFailedHandler += ConnectionFailedDelegate;
                connection_2.ConnectionTimeOutHandler += ConnectionTimeOutDelegate;
            }
            else
            {
                InitData();
            }
        }

        private void Update()
        {
            // Polled every frame, so the button shows or hides as soon as ad availability changes.
            SetWakeUpFriendButton(AdsManager.Instance.IsAvailableToShowAds(m_AdsToWakeUpFriends));
        }

        private void InitData()
        {
            StartCoroutine(WaitForReady());
        }

        IEnumerator WaitForReady()
        {
 			// The loading overlay covers both the wait and the build, and is hidden only after
 			// IsInitialized is set.
 			UIUtility.ShowLoadingPage(true);

            while (!FriendSystem.Instance.IsReady)
            {
                yield return null;
            }

            // The last '-'-separated part of PageID is the level id. For example, "3-12" selects
            // level id 12 from the current act. A non-numeric part or a missing act leaves the
            // current level as it is.
            string[] ids = this.PageID.Split('-');
            if (null != ids && ids.Length > 0)
            {
                string last_id = ids[ids.Length - 1];
                int id = 0;
                if (int.TryParse(last_id, out id) && null != LevelSystem.Instance.Act)
                {
                    LevelSystem.Instance.Level = LevelSystem.Instance.Act.levels.Find((LevelFlowContent.LevelDetail level) =>
                        {
                            return level.id == id;
                        });
                }

                InitPageData();

                SetOuterButtons();
            }

            IsInitialized = true;

            UIUtility.ShowLoadingPage(false);
        }

        private void InitPageData()
        {
            ScrollWindow.ClearItems();

            // Null helper entries are skipped. Each valid helper gets a row whose click is routed
            // to OnItemClick.
            foreach (FriendInfo info in FriendSystem.Instance.Helpers)
            {
                if (null != info)
                {
                    GameObject itemGo = ScrollWindow.CreateItem();
                    FriendItem friendItem = itemGo.GetComponent<FriendItem>();
                    if (null != friendItem)
                    {
                        friendItem.Info = info;
                        friendItem.SetReward();
                        friendItem.HeroIconLinkHeroDetail = true;
                        friendItem.OnButtonClick = OnItemClick;
                    }
                }
            }

            // The content size is worked out again after all rows are added, and then the view
            // jumps to the first row.
            ScrollWindow.UpdateContentRectSize();
            ScrollWindow.SetToItem(0);
        }

        public override void ReActivePage()
        {
            // Only the edge buttons are applied again here; the list is not rebuilt.
            SetOuterButtons();
        }

        public override void PageEnd()
        {
            base.PageEnd();
        }

        /// <summary>
        /// Runs as the ad-completion callback. When the reply contains
        /// ReplyFriendResetUsedPlayerID, the helper list is refreshed and the rows are rebuilt; any
        /// other outcome leaves the list as it is.
        /// </summary>
        public void HandleUnityAdsVideoCompleted()
        {
            ServerConnection connection =
                FriendSystem.Instance.ResetUsedPlayerID();
            if (null != connection)
            {
                connection.ConnectionSucceededHandler +=
                    (ServerRepliedPacketGroup group) =>
                    {
                        if (null != group && group.Contains<ReplyFriendResetUsedPlayerID>())
                        {
                            FriendSystem.Instance.RefreshHelperList();
                            InitPageData();
                        }
                    };
            }
        }

        /************************ private methods ****************************************************/
        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1f, false, false);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.BackButton.SetActive(true);
                SetWakeUpFriendButton(AdsManager.Instance.IsAvailableToShowAds(m_AdsToWakeUpFriends));
                contentPageSystem.Title.SetActive(true);
                // The sell button is hidden, and the title comes from this page's localization
                // key.
                contentPageSystem.SellButton.SetActive(false);

                contentPageSystem.SetTitleLocalizationID("id_title_levelfriendpage");
            }
        }

        private void SetWakeUpFriendButton(bool active)
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                // The right edge button acts as the wake-up button and is only set up when it is
                // shown.
                contentPageSystem.RightButton.SetActive(active);
                if (active)
                {
                    PageEdgeRightButton rButton = contentPageSystem.RightButton.GetComponent<PageEdgeRightButton>();
                    rButton.ShowWakUpButton();
                }
            }
        }

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (!m_IsFriendSync)
            {
                // The flag is set before the request, so the chained sync's own success falls
                // through to InitData instead of chaining again.
                ServerConnection connection = FriendSystem.Instance.SyncFriendList();
                m_IsFriendSync = true;

                if (null != connection)
                {
                    connection.ConnectionSucceededHandler += ConnectionSucceededDelegate;
                    connection.ConnectionFailedHandler += ConnectionFailedDelegate;
                    connection.ConnectionTimeOutHandler += ConnectionTimeOutDelegate;
                }
                else
                {
                    InitData();
                }
            }
            else
            {
                InitData();
            }
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
            // Failure and timeout still call InitData, so the page is built without the sync.
            InitData();
        }

        private void ConnectionTimeOutDelegate()
        {
            InitData();
        }

        private void OnItemClick(GameObject source)
        {
            FriendItem friendItem = source.GetComponent<FriendItem>();
            if (null != friendItem && null != friendItem.Info)
            {
                // Dynamic-difficulty levels open DynamicLevelPage with the page ID "friend_id_"
                // followed by the PlayerID. Other levels open GoBattlePage with the bare PlayerID.
                string pageName = LevelSystem.Instance.IsDynamicDifficultyLevel ? "DynamicLevelPage" : "GoBattlePage";
                string pageID = LevelSystem.Instance.IsDynamicDifficultyLevel ? "friend_id_" : string.Empty;
                PushPage(pageName, pageID + friendItem.Info.PlayerID);
            }
        }

        public void OnRightButtonClick()
        {
            // Asks for confirmation first, and only Yes starts the ad.
            UIUtility.ShowYesNoPage("id_wake_up_friend_title", string.Empty, "WakeUpFriendContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, HandleYesEvent, HandleNoEvent, OnMessageBoxCreated);
        }

        protected void HandleYesEvent()
        {
            // The callback is registered before the ad is shown, so completion reaches
            // HandleUnityAdsVideoCompleted.
            AdsManager.Instance.RegisterCallback(m_AdsToWakeUpFriends, HandleUnityAdsVideoCompleted);
            AdsManager.Instance.ShowAds(m_AdsToWakeUpFriends);
        }

        protected void HandleNoEvent()
        {

        }

        protected void OnMessageBoxCreated(MessageBoxComponent messageBoxComponent)
        {
            if (null != messageBoxComponent)
            {
                // Gives the wake-up prompt a taller box and its own button labels.
                messageBoxComponent.SetLayoutHeight(760);
                messageBoxComponent.SetYesButtonText("id_watch_ads");
                messageBoxComponent.SetNoButtonText("id_back");
            }
        }
    }
}
