/*
 * Runs the friend search screen: it shows the player's own ID, sends a search for the typed ID and
 * fills a friend card with the result. OnSearchButtonClick starts the request and wires this
 * page's handlers onto the returned connection. A successful reply stores SearchedFriendInfo and
 * starts two content loads. Callback counts those loads down, and WaitForReady keeps the loading
 * page up until the count reaches zero, then fills the card. AddFriend then sends an invite for
 * that stored result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GalriVo;

namespace GalriVo.Inverse
{
    public class FriendSearchPage : UIPage
    {
        public Text PlayerID = null;

        public Text TargetID = null;

        public FriendInfo SearchedFriendInfo { get; private set; }

        public FriendItem FriendUI = null;

        /// <summary>
        /// Holds the running WaitForReady coroutine, or null when none is running, so a second
        /// search reply during loading joins the wait instead of starting another.
        /// </summary>
        private Coroutine m_WaitingRoutine = null;

        /// <summary>
        /// Number of content loads started but not yet called back; WaitForReady waits for this to
        /// reach zero.
        /// </summary>
        private int m_LoadingCount = 0;

        /// <summary>
        /// Counts timeout retries for the current search; it is reset to zero each time a search
        /// connection is created.
        /// </summary>
        private int m_RetryCounter = 0;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // Shows the player's own ID, which OnSearchButtonClick also compares against to reject
            // searching for yourself.
            PlayerID.text = PlayerSystem.Instance.PlayerInfo.PlayerID;
            SetOuterButtons();
        }

        public void OnSearchButtonClick()
        {
            // The comparison is of the displayed texts, so the typed ID must match the shown ID
            // exactly to be treated as self.
            if(TargetID.text == PlayerID.text)
            {
                UIUtility.ShowOKPage("id_error", "id_friend_system_friend_search_self_id_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                return;
            }
            
            ServerConnection connection = FriendSystem.Instance.SearchFriend(TargetID.text);
            // When SearchFriend gives no connection, no handlers are wired and nothing further
            // happens for this click.
            if(connection != null)
            {
                m_RetryCounter = 0;
                connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                connection.ConnectionFailedHandler = ConnectionFailedDelegate;
                connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
                connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
            }
        }

        public void AddFriend()
        {
            FriendSystem.Instance.AskForFriendOperation(SearchedFriendInfo, FriendSystem.FriendOperationType.FRIEND_INVITE);
        }
        
        public void UpdateFriendUI()
        {
            if(FriendUI != null)
            {
                FriendUI.gameObject.SetActive(true);
                FriendUI.HeroIconLinkHeroDetail = true;
                FriendUI.Info = SearchedFriendInfo;
            }
        }
        
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if(group != null)
            {
                // Only a reply group that holds a friend-search packet with non-null friend data
                // produces a result; any other reply is ignored silently.
                if(group.Contains<ReplyFriendSearchPacket>())
                {
                    if(group.ReplyPacket<ReplyFriendSearchPacket>().Data.FriendData != null)
                    {
                        SearchedFriendInfo = new FriendInfo(group.ReplyPacket<ReplyFriendSearchPacket>().Data.FriendData);
                        if(SearchedFriendInfo.IsFriend == false)
                        {
                            // Both IDs are cast to int for the loaders, and both loads report back
                            // through Callback.
                            UnitContentLoader.CreateLoader((int)SearchedFriendInfo.ItemID, Callback);
                            UnitContentLoader.CreateLoader((int)SearchedFriendInfo.EquipmentID, Callback);
                            // The count is raised after both loaders are created, so if a loader
                            // calls Callback at once the count only dips below zero briefly and
                            // still balances out to the number of pending loads.
                            m_LoadingCount += 2;
                            if(m_WaitingRoutine == null)
                            {
                                m_WaitingRoutine = StartCoroutine(WaitForReady());
                            }
                        }
                        else
                        {
                            UIUtility.ShowOKPage
                            (
                                "id_friend_system_friend_search_is_friend_already_title", "id_friend_system_friend_search_is_friend_already_content", null
                            );
                        }
                    }
                }
            }
        }

        private void Callback(object resource)
        {
            m_LoadingCount--;
        }

        IEnumerator WaitForReady()
        {
            UIUtility.ShowLoadingPage(true);
            while(m_LoadingCount > 0)
                yield return null;

            UpdateFriendUI();
            UIUtility.ShowLoadingPage(false);
            m_WaitingRoutine = null;
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Only zero or negative error IDs are retried; any positive error ID ends the request.
            return errorID <= 0;
        }

        private bool CanTimeOutRetryDelegate()
        {
            // The counter is raised before the test, so the first and second timeouts retry and
            // the third stops, giving at most two retries per search.
            ++m_RetryCounter;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        public override void ReActivePage()
        {
            // Reapplies the back button and title, because another page may have changed them
            // while this one was covered.
            base.ReActivePage();
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();            
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        private void SetOuterButtons()
        {
            // The outer buttons are only set when the page system is a ContentPageSystem; under
            // any other page system this does nothing.
            ContentPageSystem page_system = this.PageSystem as ContentPageSystem;
            if(page_system != null)
            {
                page_system.ResetMainMenuButtons();
                page_system.BackButton.SetActive(true);
                page_system.SetTitleLocalizationID("id_title_friendsearchpage");
            }
        }
    }
}
