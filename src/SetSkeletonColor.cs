/*
 * Copies an FsmColor onto the four colour channels of a Spine skeleton on the target GameObject,
 * then finishes. Only the object itself is searched, not its children.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory("Spine")]
    [Tooltip("Set Skeleton Color")]
    public class SetSkeletonColor : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault GameObjectInstance;

        [RequiredField]
        public FsmColor ColorVariable;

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
                // Returns without Finish, so the action stays unfinished and the state only leaves
                // through another transition.
                return;
            }
            m_Animation = go.GetComponent<SkeletonAnimation>();
            if (m_Animation == null)
            {
                // Same as above: a missing SkeletonAnimation leaves the action unfinished.
                return;
            }
            
            // Each channel takes the matching 0 to 1 float component of the Unity Color, with
            // alpha included.
            m_Animation.skeleton.R = ColorVariable.Value.r;
            m_Animation.skeleton.G = ColorVariable.Value.g;
            m_Animation.skeleton.B = ColorVariable.Value.b;
            m_Animation.skeleton.A = ColorVariable.Value.a;
            Finish();
        }
    }
}
