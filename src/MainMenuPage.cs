/*
 * Main menu page that refreshes the mail and bag new-marks every frame and queues a relogin prompt
 * once the server day has passed. Init starts the store system and caches every ButtonHighlighter
 * under the page for ResetHighlighterState.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MainMenuPage : UIPage
    {
        public Image MailNewMark;
        public Image BagNewMark;

        ButtonHighlighter[] m_HighlighterList;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            StoreSystem.Instance.Initialize();

            m_HighlighterList = gameObject.GetComponentsInChildren<ButtonHighlighter>();
        }

        /// <summary>
        /// The mail mark also lights for pending friend invitations, not only for new mail. Each
        /// mark is skipped when its Image is not assigned.
        /// </summary>
        public void UpdateNewMarks()
        {
            if (MailNewMark != null)
            {
                bool isNewMail = false;
                isNewMail |= MailSystem.Instance.IsNewMailExisted();
                isNewMail |= !FriendSystem.Instance.IsInvitedListEmpty();

                MailNewMark.gameObject.SetActive(isNewMail);
            }

            if (BagNewMark != null)
            {
                BagNewMark.gameObject.SetActive(BagSystem.Instance.BagInfoObject.IsNewItemExisted());
            }
        }

        public void Update()
        {
            // When a day has passed and no relogin is already pending, queues a priority-50 task
            // that shows the relogin OK page. Confirming that page switches to ReloginPage, and
            // UpdateReloginTime is called afterwards.
            if (!GameRecoveryManager.Instance.ShouldRelogin
                && ServerTimeSystem.IsDayPassed)
            {
                UIPopUpPageTask.AddTask(
                    new UIPopUpPageTask("OKPage",
                                        "OKPage",
                                        PageSystem,
                                        50,
                                        true,
                                        (task) =>
                                        {
                                            UIUtility.ShowOKPage(
                                                "id_relogin_message_title",
                                                "id_relogin_message_ok",
                                                OnRelogin);
                                        }
                    )
                );

                ServerTimeSystem.UpdateReloginTime();
                Debug.Log("!!!!!!! RELOGIN TRIGGER !!!!!!");
            }

            // Runs every frame, whatever the relogin check decided.
            UpdateNewMarks();
        }
        
        private void OnRelogin()
        {
            PageSystem.SwitchPage("ReloginPage");
        }

        public override void SwitchPage(string PageID)
        {
            base.SwitchPage(PageID);

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
        }

        /// <summary>
        /// Opens the shop with the hide-menu and page fade-out states and plays the back-click
        /// sound.
        /// </summary>
        public void OnShopClick()
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage("ShopPage", "ShopPage", UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickBack, 1.0f, false, false);
        }

        /// <summary>
        /// Resets every cached highlighter except the focused one. A null focus or an uncached list
        /// leaves all of them unchanged.
        /// </summary>
        public void ResetHighlighterState(ButtonHighlighter focusedButton)
        {
            if (null != focusedButton && m_HighlighterList != null)
            {
                for (int i = 0; i < m_HighlighterList.Length; i++)
                {
                    if (m_HighlighterList[i] != focusedButton)
                    {
                        m_HighlighterList[i].Reset();
                    }
                }
            }
        }
    }
}
