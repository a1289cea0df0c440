using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// PageSystem action for switching a page
    /// </summary>
    [ActionCategory(ActionCategory.UI)]
    public class PageSystemSwitchPageAction : FsmStateAction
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

            // Queued-task mode is enabled only around the switch call itself.
            m_PageSystem.EnableQueuedTask = true;

            // One parameter switches by name only; any other count reads two, so an empty array
            // throws.
            if (1 == Parameters.Length)
            {
                FsmVar param = Parameters[0];
                param.UpdateValue();
                // Non-string parameter values become null rather than failing the cast.
                string strPopupName = param.GetValue() as string;
                m_PageSystem.SwitchPage(strPopupName);
            }
            else
            {
                FsmVar param1 = Parameters[0];
                param1.UpdateValue();

                FsmVar param2 = Parameters[1];
                param2.UpdateValue();

                string strPopupName = param1.GetValue() as string;
                string strLastPopupName = param2.GetValue() as string;

                m_PageSystem.SwitchPage(strPopupName, strLastPopupName);
            }
            m_PageSystem.EnableQueuedTask = false;
            Finish();
        }
    }
}
