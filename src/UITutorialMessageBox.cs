using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A tutorial step that shows the tutorial bubble (TutorialOKPage) with a message and an OK
    /// handler, and finishes when the player taps the bubble.
    /// </summary>
    [ActionCategory("UI")]
    [Tooltip("UI Tutorial Message Box")]
    public class UITutorialMessageBox : FsmStateAction
    {
        /// <summary>
        /// Localization key of the message; it is also the page ID of a newly shown bubble.
        /// </summary>
        public FsmString MessageText;

        public FsmFloat MessageBoxYOffset;

        public FsmBool DisableButtons = false;

        private TutorialOKPage m_OKPage;

        private bool m_IsInit;

        private bool m_IsFinished;

        public override void OnEnter()
        {
            m_IsInit = false;
            m_IsFinished = false;

            // Buttons are only turned off here; OnActionFinish turns them back on.
            if (DisableButtons.Value)
            {
                UIPageManager.Instance.EnalbePageButtons(false);
            }
        }

        /// <summary>
        /// The bubble is set up once every page system is idle: an open bubble gets the new text
        /// and handler when it is not animating, otherwise a new bubble is shown.
        /// </summary>
        public override void OnUpdate()
        {
            if (m_IsInit || m_IsFinished || !UIPageManager.Instance.IsAllPageSystemIdle())
            {
                return;
            }

            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null)
            {
                // Waits for the bubble's in or out animation to end before its content changes.
                if (m_OKPage.IsAnimating)
                {
                    return;
                }

                m_OKPage.ChangePageContent(MessageText.Value, OnActionFinish, MessageBoxYOffset.Value);
                // The bubble's own buttons stay usable even when the page buttons are off.
                foreach (Button btn in m_OKPage.GetComponentsInChildren<Button>(true))
                {
                    btn.enabled = true;
                }
                m_IsInit = true;
            }
            else
            {
                // Retried on the next frame when the MessageBox system refuses the page.
                m_IsInit = UIUtility.ShowTutorialOKPage(MessageText.Value, MessageText.Value, OnActionFinish, MessageBoxYOffset.Value);
            }
        }

        public override void OnExit()
        {
            // A tap on a bubble left over from this state must not finish it again.
            m_IsFinished = true;
        }

        /// <summary>
        /// Runs on the player's tap on the bubble (TutorialOKPage.OnOK): the bubble closes unless
        /// the next state shows another tutorial prompt.
        /// </summary>
        private void OnActionFinish()
        {
            if (m_IsFinished)
            {
                return;
            }
            m_IsFinished = true;

            UIPageManager.Instance.AutoCloseMask(Fsm);

            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null)
            {
                m_OKPage.CheckAction(Fsm);
            }

            UIPageManager.Instance.EnalbePageButtons(true); //! Enable buttons

            Finish();
        }
    }
}
