/*
 * Retry prompt whose buttons become FSM events: either retry button sends "Yes" and cancel sends
 * "No". It has two layouts, a single centered retry button or retry plus cancel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ServerRetryConnection : MonoBehaviour
    {
        public PlayMakerFSM FSM;

        public Text HeaderText;

        public Text ContentText;

        public Button RetryButton;

        public Button CancelButton;

        public Button CenterRetryButton;

        /// <summary>
        /// Set by either mode method, but only when all three buttons are assigned.
        /// </summary>
        bool m_IsModeSet;

        void Awake()
        {
            if (null != RetryButton)
            {
                RetryButton.onClick.AddListener(OnRetryClick);
            }
            if (null != CancelButton)
            {
                CancelButton.onClick.AddListener(OnCancelClick);
            }
            if (null != CenterRetryButton)
            {
                CenterRetryButton.onClick.AddListener(OnRetryClick);
            }
            // Falls back to retry-only unless a mode was chosen before Awake ran.
            if (!m_IsModeSet)
            {
                RetryOnlyMode();
            }
        }

        /// <summary>
        /// Each mode method changes nothing when any of the three buttons is missing.
        /// </summary>
        public void RetryOnlyMode()
        {
            if (null != RetryButton && null != CancelButton && null != CenterRetryButton)
            {
                RetryButton.gameObject.SetActive(false);
                CancelButton.gameObject.SetActive(false);
                CenterRetryButton.gameObject.SetActive(true);
                m_IsModeSet = true;
            }
        }

        public void RetryCancelMode()
        {
            if (null != RetryButton && null != CancelButton && null != CenterRetryButton)
            {
                RetryButton.gameObject.SetActive(true);
                CancelButton.gameObject.SetActive(true);
                CenterRetryButton.gameObject.SetActive(false);
                m_IsModeSet = true;
            }
        }

        void OnRetryClick()
        {
            if (null != FSM)
            {
                FSM.SendEvent("Yes");
            }
        }

        void OnCancelClick()
        {
            if (null != FSM)
            {
                FSM.SendEvent("No");
            }
        }
    }
}
