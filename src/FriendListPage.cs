/*
 * Lists the player's friends. Opening the page starts a friend-list sync, and once that ends or is
 * skipped it waits for FriendSystem to be ready before filling the FriendListUI, the count and the
 * empty note. Tapping a row passes that friend to FriendSystem with the delete operation, and hero
 * faces open the detail page. Each time the page becomes active it sets the content page system's
 * back button and title again; leaving it pops back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Shows the player's friends; tapping one asks whether to delete the friend, tapping a hero
    /// face opens that hero's detail page (FriendItem.OpenHeroDetailPage).
    /// </summary>
    public class FriendListPage : UIPage
    {
        public FriendListUI FriendUI = null;
        /// <summary>
        /// "friends / maximum friends".
        /// </summary>
        public Text FriendCount = null;
        public GameObject EmptyListNote = null;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // The list is built once the sync ends in success, failure or time-out; when the sync
            // is throttled there is no request and the cached list is built at once.
            ServerConnection serverConnection = FriendSystem.Instance.SyncFriendList();
            if (serverConnection != null)
            {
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

        private void InitData()
        {
            StartCoroutine(WaitForFriendReady());
        }

        private IEnumerator WaitForFriendReady()
        {
            // The loading page appears only when FriendSystem is not ready yet; the loop checks
            // once per frame and hides it once readiness arrives.
            UIUtility.ShowLoadingPage(!FriendSystem.Instance.IsReady);
            while (!FriendSystem.Instance.IsReady)
            {
                yield return null;
            }

            UIUtility.ShowLoadingPage(false);
            if (FriendUI != null)
            {
                // Set before InitData, so the rows built there carry the detail-page link;
                // ShowLastLoginTime then updates the built rows and any later rebuild.
                FriendUI.HeroIconLinkHeroDetail = true;
                FriendUI.InitData();
                FriendUI.ShowLastLoginTime();
                // FriendListUI reads this handler when a tap happens, so assigning it after the
                // rows exist still works.
                FriendUI.OnItemClick = OnItemClick;
            }

            UpdateUI();
        }

        /// <summary>
        /// The count and the empty note follow FriendSystem's friend list.
        /// </summary>
        public void UpdateUI()
        {
            if (FriendCount != null)
            {
                // With 12 friends and a maximum of 50 this reads "12/50".
                FriendCount.text = string.Format("{0}/{1}", FriendSystem.Instance.FriendCount, FriendSystem.Instance.FriendMax);
            }

            if (EmptyListNote != null)
            {
                EmptyListNote.SetActive(FriendSystem.Instance.FriendCount == 0);
            }
        }

        private void OnItemClick(GameObject source)
        {
            FriendItem item = source.GetComponent<FriendItem>();
            if (item != null)
            {
                // A source without a FriendItem is ignored; otherwise the row's FriendInfo goes to
                // FriendSystem with the delete operation type.
                FriendSystem.Instance.AskForFriendOperation(item.Info, FriendSystem.FriendOperationType.FRIEND_DELETE);
            }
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

            // Reapplies the back button, title and menu buttons, as on first opening.
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f);
        }

        private void SetOuterButtons()
        {
            // On a page system that is not a ContentPageSystem the outer buttons are left as they
            // are.
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_friendlistpage");
            }
        }

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }
    }
}
