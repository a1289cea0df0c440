/*
 * Page that shows a simple message box whose title and text come from its page content.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class MessagePage : UIPage
    {
        public bool ClearPage = false;

        protected MessageBoxComponent m_MessageBoxComponent;
        protected MessageBoxComponent.HandleOKEvent m_OnOKEvent;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            string title = string.Empty;
            string message = string.Empty;
            // Title and message are read only when at least two entries exist; otherwise both stay
            // empty. A third entry is parsed as a bool into ClearPage, and a non-string or
            // unparseable value makes TryParse leave it false.
            if (pageContent.Count > 1)
            {
                title = pageContent[0] as string;
                message = pageContent[1] as string;
            }

            if (pageContent.Count > 2)
            {
                bool.TryParse(pageContent[2] as string, out ClearPage);
            }

            // The box uses the simple frame with no box type and hides its edge button.
            m_MessageBoxComponent = MessageBoxComponent.CreateMessageBox(
                                        "MessageBox",
                                        true,
                                        null);
            if (m_MessageBoxComponent != null)
            {
                m_MessageBoxComponent.SetMessageBoxActive(true);
                m_MessageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_SIMPLE);
                m_MessageBoxComponent.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE);
                m_MessageBoxComponent.SetTitle(title);
                m_MessageBoxComponent.SetContentText(message);
                m_MessageBoxComponent.SetEdgeButtonActive(false);
            }
        }
    }
}
