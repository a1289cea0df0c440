/*
 * A yes/no dialog page that builds a message box from the page content list and pops itself when
 * either button is pressed. isAutoDestroyed is false, so the page owns the box and destroys it in
 * PageEnd. The box's UIButtonID components are registered with the page manager on creation and
 * unregistered before it is destroyed.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class YesNoPage : UIPage 
    {
        private MessageBoxComponent m_MessageBox = null;

        public YesNoPage () { }

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // MessageBox prefab
            m_MessageBox = MessageBoxComponent.CreateMessageBox("YesNoPage", false);

            if (m_MessageBox != null)
            {
                // If the list has six or fewer entries, the box still shows with general framing
                // and Yes/No buttons, but with no handlers and no text.
                m_MessageBox.SetMessageBoxActive(true);
                m_MessageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                m_MessageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);

                // Expected layout: [0] created callback, [1] yes handler, [2] no handler, [3]
                // title key, [4] content key, [5] content prefab name, [6] alert type; index 6 is
                // optional and only read when present.
                if (pageContent.Count > 5)
                {
                    // OnYesOrNo is added first, so the page is popped before the caller's handler
                    // runs. A list entry of another type casts to null, and combining with null
                    // leaves the delegate unchanged.
                    m_MessageBox.HandleYesEventDelegate += new MessageBoxComponent.HandleYesEvent(OnYesOrNo);
                    m_MessageBox.HandleYesEventDelegate += (pageContent[1] as MessageBoxComponent.HandleYesEvent);
                    m_MessageBox.HandleNoEventDelegate += new MessageBoxComponent.HandleNoEvent(OnYesOrNo);
                    m_MessageBox.HandleNoEventDelegate += (pageContent[2] as MessageBoxComponent.HandleNoEvent);

                    m_MessageBox.SetTitle(pageContent[3] as string);
                    m_MessageBox.SetContentText(pageContent[4] as string);

                    // 父结构为自适应 PageContent
                    m_MessageBox.SetContentByName(PathConfig.UI_PAGES_PATH, (pageContent[5] as string));

                    if (pageContent.Count > 6)
                    {
                        // This is set in the same call as creation, before the box's Start runs,
                        // so the matching sound is played. The cast is a direct unboxing, so the
                        // entry needs to hold the enum value.
                        m_MessageBox.AlertType = (MessageBoxComponent.MessageAlertType)pageContent[6];
                    }

                    if (pageContent[0] != null)
                    {
                        System.Action<MessageBoxComponent> onCreated = pageContent[0] as System.Action<MessageBoxComponent>;
                        if (onCreated != null)
                        {
                            // The callback runs last, so it receives a fully configured box and
                            // can override any setting.
                            onCreated(m_MessageBox);
                        }
                    }
                }
            }
            //---UI MAN
            if(m_MessageBox != null)
            {
                // Passing true includes inactive children, so the hidden buttons are registered
                // too.
                UIButtonID[] uiButtonIds = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach(var ubi in uiButtonIds)
                {
                    UIPageManager.Instance.RegisterUIButtonID(ubi);
                }
            }
        }

        public void OnYesOrNo()
        {
            // Yes or No Button On Click Event
            PopLastPage();
        }

        /// <summary>
        /// The buttons are unregistered before DestroyImmediate so the manager holds no references
        /// to destroyed components; the box is gone by the time base.PageEnd runs.
        /// </summary>
        public override void PageEnd ()
        {
            if (m_MessageBox != null)
            {
                //--- send UI Message : delete all registered UIButtonIDs

                UIButtonID[] uiButtonIds = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach(var ubi in uiButtonIds)
                {
                    UIPageManager.Instance.UnRegisterUIButtonID(ubi);
                }

                Object.DestroyImmediate(m_MessageBox.gameObject);
            }

            base.PageEnd();
        }

    }
}
