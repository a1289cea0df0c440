/*
 * Drives the social hub. New-mark badges for mail and invitations and the menu title are refreshed
 * on first init and again on every reactivation, so returning from a sub-page updates them. The
 * buttons push the friend list, friend search, invitation and mail pages with a click sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class SocialPage : UIPage
    {
        public Image MailNewMark;
        public Image InvitedListNewMark;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            UpdateNewMark();
            SetOuterButtons();
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            UpdateNewMark();
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        /// <summary>
        /// Resets the shared menu buttons and shows the social title; unlike the shop page, it does
        /// not switch the back button on.
        /// </summary>
        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();

                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_socialpage");
            }
        }

        #region ButtonFunctions
        /// <summary>
        /// The sound plays only when a PageSystem exists and the page was pushed.
        /// </summary>
        public void OnFriendBoxButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("FriendListPage", "FriendListPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }

        /// <summary>
        /// Uses this page's own PushPage with just the id, rather than PageSystem.PushPage with
        /// animator states.
        /// </summary>
        public void OnSearchFriendButtonClick()
        {
            PushPage("FriendSearchPage");
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }

        public void OnInvitationButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("InvitedListPage", "InvitedListPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }

        public void OnMailBoxButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("MailBoxPage", "MailBoxPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
        }
        #endregion

        /// <summary>
        /// The mail badge shows when any new mail exists, and the invitation badge shows whenever
        /// the invited list is not empty.
        /// </summary>
        public void UpdateNewMark()
        {
            if( MailNewMark != null )
            {
                MailNewMark.gameObject.SetActive( MailSystem.Instance.IsNewMailExisted() );
            }

            if( InvitedListNewMark != null )
            {
                InvitedListNewMark.gameObject.SetActive( FriendSystem.Instance.IsInvitedListEmpty() == false );
            }
        }
    }
}
