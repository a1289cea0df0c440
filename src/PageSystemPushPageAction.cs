using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// PageSystem action for pushing a page
    /// </summary>
    [ActionCategory(ActionCategory.UI)]
    public class PageSystemPushPageAction : FsmStateAction
    {
        /// <summary>
        /// The PageSystem object which contains the method we'd like to call
        /// </summary>
        [Tooltip("PageSystem object to be called from")]
        [ObjectType(typeof(UnityEngine.MonoBehaviour))]
        public FsmObject Behaviour;

        /// <summary>
        /// An array of parameters to pass to the method when we call it (max 2)
        /// </summary>
        [Tooltip("Method paramters. NOTE: these must match the method's signature!")]
        public FsmVar[] Parameters;

        /// <summary>
        /// Whether or not to hide the PageFrame's content before push the page, please see the help for the detail usage
        /// </summary> 
        [Tooltip("Hide last frame")]
        public bool HideLastFrame;

        private UIPageSystem m_PageSystem;

        public override void OnEnter()
        {
            // Convert the FsmObject to the context object for us to call from 
            m_PageSystem = (Behaviour.Value as UIPageSystem);

            // Safeguard - if the target object was the wrong kind, none of the following will take affect
            if (null == m_PageSystem)
            {
                Finish();
                return;
            }

            // Queued-task mode wraps the push only and is switched off before finishing.
            m_PageSystem.EnableQueuedTask = true;

            // Exactly one parameter means a name-only push; any other count reads two parameters,
            // so zero parameters throws.
            if (1 == Parameters.Length)
            {
                FsmVar param = Parameters[0];
                param.UpdateValue();
                // A parameter that is not a string becomes null here.
                string strPopupName = param.GetValue() as string;
                // The hide flag is inverted, so HideLastFrame true passes false to PushPage.
                m_PageSystem.PushPage(strPopupName, !HideLastFrame);
            }
            else
            {
                FsmVar param1 = Parameters[0];
                param1.UpdateValue();

                FsmVar param2 = Parameters[1];
                param2.UpdateValue();

                string strPopupName = param1.GetValue() as string;
                string strLastPopupName = param2.GetValue() as string;
                m_PageSystem.PushPage(strPopupName, strLastPopupName, !HideLastFrame);
            }
            m_PageSystem.EnableQueuedTask = false;
            Finish();
        }
    }
}
