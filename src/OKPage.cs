/*
 * Builds a single-button message box when the page opens, fills it from a content list read by
 * position, and removes it when the page ends. Pressing OK first pops this page and then runs any
 * handler passed in the list. Buttons inside the box are registered with the page manager on
 * creation and unregistered in PageEnd before the box is destroyed, so the two steps must stay
 * paired.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class OKPage : UIPage
    {
        private MessageBoxComponent m_MessageBox;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_MessageBox = MessageBoxComponent.CreateMessageBox("OKPage", false, null);

            if (null != m_MessageBox)
            {
                m_MessageBox.SetMessageBoxActive(true);
                m_MessageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                m_MessageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);

                // The list is read by index: 0 creation callback, 1 title, 2 text, 3 OK handler, 4
                // string array passed with the text, 5 alert type as an int, 6 content name. With
                // fewer than seven entries the box is shown but left unfilled.
                if (pageContent.Count > 6)
                {
                    m_MessageBox.SetTitle(pageContent[1] as string);
                    m_MessageBox.SetContentText(pageContent[2] as string, pageContent[4] as string[]);

                    // Multicast delegates run in the order they were added, so the page is popped
                    // before the caller's handler runs.
                    m_MessageBox.HandleOKEventDelegate += OnOK;
                    m_MessageBox.HandleOKEventDelegate += pageContent[3] as MessageBoxComponent.HandleOKEvent;
                    // Index 5 must hold a boxed int; a null or any other type throws when unboxed.
                    m_MessageBox.AlertType = (MessageBoxComponent.MessageAlertType)(int)pageContent[5];

                    string contentName = pageContent[6] as string;

                    if (!string.IsNullOrEmpty(contentName))
                    {
                        m_MessageBox.SetContentByName(PathConfig.UI_PAGES_PATH, contentName);
                    }

                    if (null != pageContent[0])
                    {
                        // The callback runs last, so it receives the box with its content already
                        // loaded.
                        System.Action<MessageBoxComponent> onCreated = pageContent[0] as System.Action<MessageBoxComponent>;
                        if (null != onCreated)
                        {
                            onCreated(m_MessageBox);
                        }
                    }
                }
            }

            if (null != m_MessageBox)
            {
                // Passing true includes inactive children, so buttons in hidden parts of the box
                // are registered too.
                UIButtonID[] buttons = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach (var button in buttons)
                {
                    UIPageManager.Instance.RegisterUIButtonID(button);
                }
            }
        }

        private void OnOK()
        {
            PopLastPage();
        }

        public override void PageEnd()
        {
            if (null != m_MessageBox)
            {
                UIButtonID[] buttons = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach (var button in buttons)
                {
                    UIPageManager.Instance.UnRegisterUIButtonID(button);
                }

                GameObject.DestroyImmediate(m_MessageBox.gameObject);
            }

            base.PageEnd();
        }
    }
}
