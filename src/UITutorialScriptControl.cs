using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Controls the running tutorial from its FSM: holds the flow until the level page has its
    /// content, or ends the tutorial through UIPageManager (done: its name is saved so it is not
    /// queued again; not done: it may be queued again later).
    /// </summary>
    [ActionCategory("UI")]
    [Tooltip("UI Tutorial Script Control")]
    public class UITutorialScriptControl : FsmStateAction
    {
        public enum ControlType
        {
            WaitForLevelPageReady,  //!< Finishes once IsLevelPageReadyFlag is true.
            SetTutorialIsDone,      //!< Saves the tutorial as finished and ends it.
            SaveTutorialIsDone,     //!< Saves the tutorial as finished; it keeps running.
            SetTutorialIsNotDone,   //!< Ends the tutorial without saving it.
        }

        /// <summary>
        /// False while a LevelPage loads the content of its act; LevelPage.UpdatePageData sets it
        /// back once the level list is built, so tutorial steps on that list wait for it.
        /// </summary>
        public static bool IsLevelPageReadyFlag = true;

        [RequiredField]
        public ControlType Control;

        public override void Reset()
        {
            Control = ControlType.WaitForLevelPageReady;
        }

        public override void OnEnter()
        {
            switch (Control)
            {
                case ControlType.WaitForLevelPageReady:
                    // Polled in OnUpdate until the page is ready.
                    if (IsLevelPageReadyFlag)
                    {
                        Finish();
                    }
                    return;

                case ControlType.SetTutorialIsDone:
                    UIPageManager.Instance.SetTutorialIsDone();
                    break;

                case ControlType.SaveTutorialIsDone:
                    UIPageManager.Instance.SaveTutorialIsDone();
                    break;

                case ControlType.SetTutorialIsNotDone:
                    UIPageManager.Instance.SetTutorialIsNotDone();
                    break;
            }
            Finish();
        }

        public override void OnUpdate()
        {
            if (Control == ControlType.WaitForLevelPageReady && IsLevelPageReadyFlag)
            {
                Finish();
            }
        }
    }
}
