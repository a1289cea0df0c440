/*
 * Shows one material item while the page is open and, when the page ends, sends any lock toggle
 * made on it to the server before the page system finishes closing it. InitPageContent finds the
 * item, hides the main menu, hands the item to ItemInfoUI and ProfilePreviewUI, and raises the
 * frame rate to 30. PageEnd shows the main menu again and either finishes at once or sends one
 * lock request, whose callbacks set EndProcessResult and EndProcessDone. Every ending path drops
 * the frame rate back to 20. PopLastPage replays the two stored animator hashes, so leaving the
 * page uses the transition chosen by whoever opened it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{
    public class ItemDetailPage : UIPage
    {
        /// <summary>
        /// Stays null until InitPageContent finds the item by GUID in the bag or receives it in the
        /// page content.
        /// </summary>
        public MaterialInfo ItemData { get; private set; }
        public ItemInfoUI ItemInfoUI;
        public ProfilePreviewUI ProfilePreviewUI;

        /// <summary>
        /// Counts timeout retries for this page instance and is not reset anywhere in this class.
        /// </summary>
        private int m_RetryCounter = 0;
        /// <summary>
        /// Default back-transition states, overwritten when the opener passes its own hashes in the
        /// page content.
        /// </summary>
        private int m_BackAnimationFadeInHash = UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU;
        private int m_BackAnimationFadeOutHash = UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            MainMenuPage page = UIPageManager.Instance.GetPage<MainMenuPage>();
            page.gameObject.SetActive(false);

            //Decide ItemData according to PageID
            ulong guid = 0;
            // A numeric PageID is taken as the item's GUID in the bag. A non-numeric one leaves
            // guid at zero and skips the lookup, so the item must then come from pageContent.
            if (ulong.TryParse(this.PageID, out guid))
            {
                ItemData = BagSystem.Instance.BagInfoObject.GetMaterialByGUID(guid);
            }

            //Push from another page
            if (ItemData != null)
            {
                // When the bag lookup succeeded, the content holds only the two animator hashes:
                // [0] is fade-in and [1] is fade-out.
                if (pageContent != null && pageContent.Count > 1)
                {
                    m_BackAnimationFadeInHash = (int)pageContent[0];
                    m_BackAnimationFadeOutHash = (int)pageContent[1];
                }
            }
            else if (pageContent != null && pageContent.Count > 2)
            {
                // Otherwise the content must carry the item itself first, which shifts the hashes
                // to [1] and [2]. With fewer than three entries ItemData stays null and the info
                // panels are left untouched.
                ItemData = (MaterialInfo)pageContent[0];
                m_BackAnimationFadeInHash = (int)pageContent[1];
                m_BackAnimationFadeOutHash = (int)pageContent[2];
            }

            if (ItemData != null)
            {
                ItemInfoUI.ItemData = ItemData;
                // TempLock records the lock state at open time, and ItemInfoUI.IsLockChanged
                // compares against it when the page ends.
                ItemInfoUI.TempLock = ItemData.IsLock;
                if (null != ProfilePreviewUI)
                {
                    ProfilePreviewUI.UnitInfo = ItemData;
                }
            }

            SetOuterButtons();

            // The page runs at 30 fps while open, and each ending path below sets 20.
            if (Application.targetFrameRate != 30)
            {
                Application.targetFrameRate = 30;
            }
        }

        public override void PageEnd()
        {
            MainMenuPage page = UIPageManager.Instance.GetPage<MainMenuPage>();
            if (null != page)
            {
                page.gameObject.SetActive(true);
            }

            ServerConnection connection = null;

            // Only a net change is sent: toggling twice brings IsLock back to TempLock and no
            // request is made. The request carries the item's current lock state.
            if (ItemInfoUI.IsLockChanged)
            {
                connection = ServerConnection.CreateServerConnectionUI(new RequestLockItem(ItemData.GUID, ItemData.IsLock), null);

                if (null != connection)
                {
                    connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                    connection.ConnectionFailedHandler = ConnectionFailedDelegate;
                    connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                    connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                    connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                    connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
                    connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
                }
                else
                {
                    //Should not appear
                    Debug.LogError("RequestLockItem error");
                }
            }

            // No request is pending, so the page reports success and finishes now. Otherwise
            // finishing waits for one of the connection callbacks.
            if (null == connection)
            {
                if (Application.targetFrameRate != 20)
                {
                    Application.targetFrameRate = 20;
                }
                base.EndProcessResult = true;
                base.EndProcessDone = true;
            }
        }

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            // A mismatch in the reply is only logged. The local lock state is kept and the page
            // still ends with success.
            if (null != group && group.Contains<ReplyLockItemPacket>())
            {
                if (ItemData.GUID != group.ReplyPacket<ReplyLockItemPacket>().Data.GUID)
                {
                    Debug.LogWarning("Lock Reply Warging: GUID does not match!");
                }
                if (ItemData.IsLock != group.ReplyPacket<ReplyLockItemPacket>().Data.Lock)
                {
                    Debug.LogWarning("Lock Reply Warging: Lock State does not match!");
                }
            }

            if (Application.targetFrameRate != 20)
            {
                Application.targetFrameRate = 20;
            }
            base.EndProcessResult = true;
            base.EndProcessDone = true;
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
            if (Application.targetFrameRate != 20)
            {
                Application.targetFrameRate = 20;
            }
            // A failure ends the page with a false result, and the item keeps its locally toggled
            // state.
            base.EndProcessResult = false;
            base.EndProcessDone = true;
        }

        private void ConnectionTimeOutDelegate()
        {
            if (Application.targetFrameRate != 20)
            {
                Application.targetFrameRate = 20;
            }
            base.EndProcessResult = false;
            base.EndProcessDone = true;
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Only errors with an ID of zero or below are treated as retryable; positive IDs are
            // not.
            return (errorID <= 0);
        }

        private bool CanTimeOutRetryDelegate()
        {
            // The counter goes up before the comparison. The first and second timeouts return true
            // (1 and 2 are below 3) and the third returns false, so there are at most two timeout
            // retries.
            m_RetryCounter++;
            return (m_RetryCounter < 3);
        }

        /// <summary>
        /// Empty, so messageboxOption is passed back unchanged.
        /// </summary>
        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            // Applies the shared back button and title state again whenever the page is
            // reactivated.
            SetOuterButtons();
        }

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
                // Resets the shared main-menu buttons first, then shows Back and hides the title
                // for this page.
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(false);
            }
        }

        public override void PopLastPage()
        {
            if (null != PageSystem)
            {
                // Pops using the transition hashes taken from the page content, or the defaults if
                // none were given.
                PageSystem.PopPage(m_BackAnimationFadeInHash, m_BackAnimationFadeOutHash);
            }
        }
    }
}
