/*
 * Waits for a Spine animation to complete, then finishes the action and sends FinishEvent if one
 * is set. The animation is on the target object or, with IsChild, found by a search that includes
 * its children. OnEnter subscribes SpineComplete to the AnimationState's Complete event. The
 * callback and OnExit both unsubscribe it, so the handler does not stay attached after the state
 * is left.
 */
using Spine;
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory("Spine")]
    [Tooltip("When animation has completed , Sends an Event")]
    public class SpineOnComplete : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault GameObjectInstance;
        public FsmEvent FinishEvent;
        public bool IsChild;

        private SkeletonAnimation m_Animation;

        public override void Reset()
        {
            GameObjectInstance = null;
            m_Animation = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(GameObjectInstance);
            if (go == null)
            {
                // Without a target, nothing is subscribed and the action never finishes on its
                // own.
                return;
            }
            if (!IsChild)
            {
                m_Animation = go.GetComponent<SkeletonAnimation>();
            }
            else
            {
                m_Animation = go.GetComponentInChildren<SkeletonAnimation>();
            }
            if (m_Animation == null)
            {
                return;
            }
            // trackIndex and loopCount are ignored in the handler, so the first Complete on any
            // track ends the wait.
            m_Animation.state.Complete += new AnimationState.CompleteDelegate(SpineComplete);
        }

        public override void OnExit()
        {
            if (m_Animation != null)
            {
                // A new delegate for the same method and instance compares equal to the subscribed
                // one, so this removes the earlier subscription.
                m_Animation.state.Complete -= new AnimationState.CompleteDelegate(SpineComplete);
            }
        }

        public void SpineComplete(AnimationState state, int trackIndex, int loopCount)
        {
            // Finish comes before the event is sent. If the event leaves the state, OnExit has
            // already detached the handler, and the removal below then has no effect.
            Finish();
            if (FinishEvent != null)
            {
                Fsm.Event(FinishEvent);
            }
            m_Animation.state.Complete -= new AnimationState.CompleteDelegate(SpineComplete);
        }
    }
}
