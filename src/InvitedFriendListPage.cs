/*
 * Shows incoming friend invitations. The player can accept one by clicking it, reject all at once,
 * or open an inviter's hero detail. On start it asks FriendSystem to sync the list and builds the
 * view once that request succeeds, fails or times out, or at once if no request was made. Building
 * waits frame by frame until FriendSystem is ready, with a loading page shown, then fills FriendUI
 * and toggles the reject-all button and the empty-list note by the list count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class InvitedFriendListPage : UIPage
    {
        public FriendListUI FriendUI = null;
        public Button RejectAll = null;
        public GameObject EmptyListNote = null;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (RejectAll != null)
            {
                // Set from the cached list before the sync, and set again by UpdateUI once the
                // data is ready.
                RejectAll.gameObject.SetActive(FriendSystem.Instance.InvitedList.Count > 0);
            }

			ServerConnection serverConnection = FriendSystem.Instance.SyncInvitedList();
			if (serverConnection != null)
			{
				// All three outcomes lead to InitData, so the view is built even when the sync
				// fails or times out.
				serverConnection.ConnectionSucceededHandler += ConnectionSucceededDelegate;
				serverConnection.ConnectionFailedHandler += ConnectionFailedDelegate;
				serverConnection.ConnectionTimeOutHandler += ConnectionTimeOutDelegate;
			}
			else
			{
            	InitData();
			}

            SetOuterButtons();
        }

        private void OnItemClick(GameObject source)
        {
            // Clicking an entry asks FriendSystem to accept that invitation.
            FriendItem item = source.GetComponent<FriendItem>();
            if (item != null)
            {
                FriendSystem.Instance.AskForFriendOperation(item.Info, FriendSystem.FriendOperationType.FRIEND_ACCEPT);
            }
        }

        private void InitData()
        {
            StartCoroutine(WaitForMailReady());
        }

        private IEnumerator WaitForMailReady()
        {
            // The loading page is shown only if FriendSystem is not ready yet; the loop yields one
            // frame at a time until it is, then hides the page.
            UIUtility.ShowLoadingPage(!FriendSystem.Instance.IsReady);
            while (!FriendSystem.Instance.IsReady)
            {
                yield return null;
            }

            UIUtility.ShowLoadingPage(false);
            if (FriendUI != null)
            {
                FriendUI.HeroIconLinkHeroDetail = true;
                FriendUI.InitData();
                FriendUI.ShowLastLoginTime();
                FriendUI.OnItemClick = OnItemClick;
                FriendUI.OnItemFaceClick = OnItemFaceClick;
            }

            UpdateUI();
        }

        public void UpdateUI()
        {
            // The reject-all button and the empty-list note are shown in opposite cases: when
            // invitations exist and when there are none.
            if (RejectAll != null)
            {
                RejectAll.gameObject.SetActive(FriendSystem.Instance.InvitedList.Count > 0);
            }

            if (EmptyListNote != null)
            {
                EmptyListNote.SetActive(FriendSystem.Instance.InvitedList.Count == 0);
            }
        }

        public void RejectAllInvitation()
        {
            // No single friend is given; the reject-all operation is sent with null info.
            FriendSystem.Instance.AskForFriendOperation(null, FriendSystem.FriendOperationType.FRIEND_ALL_REJECT);
        }

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            InitData();
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
            InitData();
        }

        private void ConnectionTimeOutDelegate()
        {
            InitData();
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();
        }

        private void OnItemFaceClick(FriendInfo info)
        {
            // Opens HeroDetailPage with the inviter's PlayerID as its page ID.
            if (PageSystem != null)
            {
                ArrayList param = new ArrayList();
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN);
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                PageSystem.PushPage("HeroDetailPage", info.PlayerID, false, param, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN
                    , UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_friendinvitationpage");
            }
        }

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                // Pops back to the shown main menu, fading this page out.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }
    }
}
