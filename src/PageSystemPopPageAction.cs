using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// PageSystem action for popping a page
    /// </summary>
    [ActionCategory(ActionCategory.UI)]
    public class PageSystemPopPageAction : FsmStateAction
    {
        /// <summary>
        /// The PageSystem object which contains the method we'd like to call
        /// </summary>
        [Tooltip("PageSystem object to be called from")]
        [ObjectType(typeof(UnityEngine.MonoBehaviour))]

        public FsmObject Behaviour;

        private UIPageSystem m_PageSystem;

        // Code that runs on entering the state.
        public override void OnEnter()
        {
            m_PageSystem = (Behaviour.Value as UIPageSystem);
            if (null == m_PageSystem)
            {
                Finish();
                return;
            }

            // Queued-task mode is on only for the duration of this call and switched off straight
            // after.
            m_PageSystem.EnableQueuedTask = true;
            m_PageSystem.PopPage();
            m_PageSystem.EnableQueuedTask = false;

            Finish();
        }
    }
}
