/*
 * Backs the options screen: it sets the shared title and menu buttons when opened or reactivated,
 * opens the policy address and plays a click sound when pushing another page. It also runs a
 * promotion-code flow. A yes/no box is shown, its creation callback stores the code-entry
 * component, and the yes handler sends that code to the server and shows a success or failure box
 * from the reply. The stored component lives in a field, so the yes handler depends on the
 * creation callback having run first.
 */
using UnityEngine;
using System.Collections;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    public class OptionPage : UIPage
    {
        private PromotionCodeContentComponent m_PromotionCodeContent;

        private readonly string POLICY_URL = "http://games.example/privacy.html";

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            SetOuterButtons();
        }

        public void ShowPolicyPage()
        {
            Application.OpenURL(POLICY_URL);
        }

        public void ShowPromotionCode()
        {
            // The final argument is the creation callback that stores the code-entry component
            // that HandleYesEvent reads.
            UIUtility.ShowYesNoPage(string.Empty, string.Empty, "PromotionCodeContent",
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                new MessageBoxComponent.HandleYesEvent(HandleYesEvent),
                new MessageBoxComponent.HandleNoEvent(HandleNoEvent),
                new System.Action<MessageBoxComponent>(OnMessageBoxCreated));
        }

        private void HandleYesEvent()
        {
            // If no component was stored, pressing yes does nothing.
            if (null != m_PromotionCodeContent)
            {
                Debug.Log("Entered Promotion code is : " + m_PromotionCodeContent.PromotionCode);
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestClaimPromotion(m_PromotionCodeContent.PromotionCode), null);

                if (null != connection)
                {
                    var retry_counter = 0;

                    // A failed connection is retried only for error IDs of zero or below; a
                    // positive ID ends the attempt.
                    connection.CanConnectionFailedRetryHandler = (errorID) =>
                    {
                        return (errorID <= 0);
                    };

                    // The lambda captures the counter, so it persists across time-outs of this
                    // connection. The first and second time-outs return true (counter 1 and 2),
                    // and the third returns false.
                    connection.CanTimeOutRetryHandler = () =>
                    {
                        retry_counter++;
                        return (retry_counter < 3);
                    };

                    connection.ConnectionSucceededHandler = (packetGroup) =>
                    {
                        // Success needs a non-null group, a reply of this type and its success
                        // flag. Anything else, including a missing reply, shows the failure box.
                        if (null != packetGroup && null != packetGroup.ReplyPacket<ReplyClaimPromotion>() &&
                            packetGroup.ReplyPacket<ReplyClaimPromotion>().Data.Success)
                        {
                            UIUtility.ShowOKPage(SSLocalization.Instance.GetString("id_promotion_code_claim_title"),
                                SSLocalization.Instance.GetString("id_promotion_code_claim_success"),
                                null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
                        }
                        else
                        {
                            UIUtility.ShowOKPage(SSLocalization.Instance.GetString("id_promotion_code_claim_title"),
                                SSLocalization.Instance.GetString("id_promotion_code_claim_failed"),
                                null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                        }
                    };
                }
            }
        }

        private void HandleNoEvent()
        {
        }

        private void OnMessageBoxCreated(MessageBoxComponent messageBox)
        {
            if (null != messageBox)
            {
                // If the box or its content is missing, the previously stored component stays in
                // place.
                GameObject content = messageBox.GetContentGameObject();
                if (null != content)
                {
                    m_PromotionCodeContent = content.GetComponent<PromotionCodeContentComponent>();
                }
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        private void SetOuterButtons()
        {
            // Only a ContentPageSystem has the shared title and menu buttons; under any other page
            // system nothing changes.
            ContentPageSystem pageSystem = PageSystem as ContentPageSystem;

            if (pageSystem != null)
            {
                pageSystem.ResetMainMenuButtons();
                pageSystem.Title.SetActive(true);
                pageSystem.SetTitleLocalizationID("id_title_optionpage");
            }
        }

        public override void PushPage(string PageID)
        {
            base.PushPage(PageID);
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f);
        }
    }
}
