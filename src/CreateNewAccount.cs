/*
 * Drives the new-account page. At start it finds the LoadingFlowControl PlayMaker state machine,
 * then validates the typed player name before creating the account and forwards flow events to
 * that machine. Each frame it checks whether an input field is selected, sliding the page up while
 * typing and back down once the on-screen keyboard closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace GalriVo.Inverse
{
    public class CreateNewAccount : UIPage
    {
        [SerializeField]
        private GameObject m_InputFieldText;
        [SerializeField]
        private GameObject m_ConfirmButtonObject;
        [SerializeField]
        private Animator m_Animator;
        private PlayMakerFSM m_FlowControlFSM;
        private bool m_IsInputFieldShift;

        private void Start()
        {
            // GameObject.Find looks up active objects by name; if none is found, the Create and
            // BackKey events are simply not sent.
            GameObject loadingControl = GameObject.Find("LoadingFlowControl");
            if (null != loadingControl)
            {
                m_FlowControlFSM = loadingControl.GetComponent<PlayMakerFSM>();
            }
        }

        public void CreateAccount()
        {
            if (null != m_InputFieldText)
            {
                Text playerNameText = m_InputFieldText.GetComponent<Text>();
                // The name is read from the Text component on the referenced object; a missing
                // Text component or a name rejected by PlayerSystem both lead to the error message
                // box.
                if (null != playerNameText && PlayerSystem.Instance.VerifyPlayerName(playerNameText.text))
                {
                    LoginManager.Instance.CreateNewAccount(playerNameText.text);
                    if (null != m_FlowControlFSM)
                    {
                        m_FlowControlFSM.SendEvent("Create");
                    }
                }
                else
                {
                    UIUtility.ShowOKPage("id_error_player_name_ok_title", "id_error_player_name_ok_content", null , MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
                
            }
        }

        public override void OnBackKeyClicked()
        {
            base.OnBackKeyClicked();

            if (null != m_FlowControlFSM)
            {
                m_FlowControlFSM.SendEvent("BackKey");
            }
        }
        public bool IsInputFieldFocused()
        {
            GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
            if (selectedObject != null)
            {
                InputField inputField = selectedObject.GetComponent<InputField>();
                if (inputField != null)
                {
                    return true;
                }
            }
            return false;
        }

        void Update()
        {
            if (m_Animator != null)
            {
                // The shift flag makes each animation play once per transition: up when a field
                // gains selection, and down when the flag is set and the touch keyboard is hidden.
                if (IsInputFieldFocused() && !m_IsInputFieldShift)
                {
                    m_IsInputFieldShift = true;
                    m_Animator.enabled = true;
                    m_Animator.Play("CreateNewAccount");
                }
                else if (m_IsInputFieldShift && !TouchScreenKeyboard.visible && m_ConfirmButtonObject != null)
                {
                    // Moving selection to the confirm button takes it off the input field, so the
                    // up branch does not fire again on the next frame.
                    EventSystem.current.SetSelectedGameObject(m_ConfirmButtonObject);
                    m_IsInputFieldShift = false;
                    m_Animator.enabled = true;
                    m_Animator.Play("CreateNewAccountShiftDown");
                }
            }
        }
    }
}
