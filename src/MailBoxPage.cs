/*
 * Lists the player's mail. On init and on reactivation a coroutine shows the loading page until
 * MailSystem is ready, then rebuilds the list from MailSystem.ContainMails. Clicking an item
 * pushes a mail page with that mail's info. Deleting read mail asks for confirmation, sends a
 * server request with retry handlers, and rebuilds the list when a reply carries one of two tag
 * values. Push and pop are overridden to pass the menu animator states.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace GalriVo.Inverse
{
    public class MailBoxPage : UIPage
    {
        public VerticalScrollWindow ScrollWindow;
        public GameObject EmptyListNote;
        public GameObject DeleteButton;

        /// <summary>
        /// Counts timeouts for the current delete request; it is reset each time a new request is
        /// created.
        /// </summary>
        private int m_RetryCounter;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            SetOuterButtons();

            StartCoroutine(WaitForMailReady());
        }

        System.Collections.IEnumerator WaitForMailReady()
        {
            // The loading page is shown only when mail is not ready yet; if it already is, the
            // loop is skipped and the list is built before StartCoroutine returns.
            UIUtility.ShowLoadingPage(!MailSystem.Instance.IsReady);

            while (!MailSystem.Instance.IsReady)
            {
                yield return null;
            }

            UIUtility.ShowLoadingPage(false);

            UpdateMailList();
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();

            // Rebuilding on reactivation refreshes the list from MailSystem after the player
            // returns from a single mail.
            StartCoroutine(WaitForMailReady());
        }

        void OnMailItemClick(MailItem mail)
        {
            if (mail != null)
            {
                ArrayList items = new ArrayList();
                // The mail page receives the mail's info as the first content entry; the page name
                // and page id are both "MailPage".
                items.Add(mail.Info);
                this.PushPage("MailPage", "MailPage", items);

                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
            }
        }

        //back button function
        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f, false, false);
        }

        #region UIPage

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }

        public override void PushPage(string PageName, string PageID, ArrayList Content)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, false, Content, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }

        void SetOuterButtons()
        {
            ContentPageSystem contentPage = PageSystem as ContentPageSystem;
            if (contentPage != null)
            {
                contentPage.ResetMainMenuButtons();
                contentPage.BackButton.SetActive(true);
                contentPage.Title.SetActive(true);

                contentPage.SetTitleLocalizationID("id_title_mailboxpage");
            }
        }
        #endregion

        #region Delete Functions
        public void OnDeleteReadMailsButtonClick()
        {
            UIUtility.ShowYesNoPage("id_mail_box_page_delete_read_yes_no_title",
                "id_mail_box_page_delete_read_yes_no_content", null,
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                OnDeleteReadMailsYesEvent, OnDeleteReadMailsNoEvent, null);
        }


        void UpdateMailList()
        {
            ScrollWindow.ClearItems();
            // Only items with a MailItem component count toward this flag, which shows the delete
            // button when at least one listed mail is read.
            bool isMailContainAnyRead = false;
            foreach (MailInfo info in MailSystem.Instance.ContainMails)
            {
                GameObject item = ScrollWindow.CreateItem();
                if (item != null)
                {
                    MailItem mailItem = item.GetComponent<MailItem>();
                    if (mailItem != null)
                    {
                        mailItem.Info = info;
                        mailItem.OnMailItemClick = OnMailItemClick;
                        isMailContainAnyRead |= mailItem.Info.IsRead;
                    }
                    // Each new item is moved to the top, so the list appears in reverse of
                    // ContainMails: mails A, B, C show as C, B, A.
                    item.transform.SetAsFirstSibling();
                }
            }

            if (DeleteButton != null)
            {
                DeleteButton.SetActive(isMailContainAnyRead);
            }

            if (EmptyListNote != null)
            {
                // The empty note follows the mail count in MailSystem, not the number of items
                // created.
                EmptyListNote.SetActive(MailSystem.Instance.ContainMails.Count == 0);
            }

            ScrollWindow.UpdateContentRectSize();
            ScrollWindow.SetToItem(0);
        }

        void OnDeleteReadMailsYesEvent()
        {
            var packetToServer = new RequestMailDeleteAllRead();

            ServerConnection conn = ServerConnection.CreateServerConnectionUI(packetToServer, null);
            if (conn != null)
            {
                // With the counter reset here, CanTimeOutRetryDelegate allows a retry after the
                // first and second timeouts and refuses at the third.
                m_RetryCounter = 0;
                conn.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                conn.ConnectionFailedHandler = ConnectionFailedDelegate;
                conn.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                conn.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                conn.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                // The retry message heading is set to the delete-specific text.
                conn.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateDeleteMail;
                conn.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
            }
        }
        #endregion

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                // 获取邮件道具成功或删除邮件成功就刷新列表
                if (group.Contains<ReplyMailSpecifyPacket>())
                {
                    // Only a reply carrying one of these two tag values restarts the
                    // wait-and-rebuild; any other reply leaves the list unchanged.
                    if (
                           group.ReplyPacket<ReplyMailSpecifyPacket>().Data.Tag == 1811u
                        || group.ReplyPacket<ReplyMailSpecifyPacket>().Data.Tag == 1827u
                        )
                    {
                        StartCoroutine(WaitForMailReady());
                    }
                }
            }
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Retries after a failure are allowed only for error ids of zero or below.
            return errorID <= 0;
        }

        private bool CanTimeOutRetryDelegate()
        {
            ++m_RetryCounter;
            return (m_RetryCounter < 3);
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void UpdateRetryConnectionMessageDelegateReadMail(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_box_page_retry_connection_read_mail_title";
        }

        private void UpdateRetryConnectionMessageDelegateDeleteMail(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_box_page_retry_connection_delete_mail_title";
        }

        private void OnDeleteReadMailsNoEvent()
        {
            //nothing happens
        }
    }
}
