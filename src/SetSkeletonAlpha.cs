/*
 * Sets the alpha of a Spine skeleton found on the target GameObject or, with IsChild, by a search
 * that includes its descendants, and writes success into StoreResult. With EveryFrame off, it
 * applies once and finishes. With it on, the action stays active and OnUpdate reapplies Alpha
 * every frame, so a changing float variable keeps driving the transparency.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory("Spine")]
    [Tooltip("Set Skeleton Alpha")]
    public class SetSkeletonAlpha : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault GameObjectInstance;

        [RequiredField]
        public FsmFloat Alpha;

        [RequiredField]
        public bool IsChild;

        [RequiredField]
        public bool EveryFrame;

        /// <summary>
        /// Looked up once in OnEnter so that OnUpdate can reuse it without searching again.
        /// </summary>
        private SkeletonAnimation m_Animation;

        [ActionSection("Store Result")]
        public FsmBool StoreResult;

        public override void Reset()
        {
            GameObjectInstance = null;
            m_Animation = null;
            IsChild = false;
            StoreResult = null;
        }

        public override void OnEnter()
        {
            // Cleared first so that any early exit below leaves false in the result variable.
            StoreResult.Value = false;
            GameObject go = Fsm.GetOwnerDefaultTarget(GameObjectInstance);
            if (go == null)
            {
                Finish();
                return;
            }
            if (!IsChild)
            {
                m_Animation = go.GetComponent<SkeletonAnimation>();
            }
            else
            {
                // GetComponentInChildren checks the object itself before its descendants and
                // returns the first match.
                m_Animation = go.GetComponentInChildren<SkeletonAnimation>();
            }
            // A missing component or skeleton ends the action even when EveryFrame is set, so
            // OnUpdate never runs in that case.
            if (m_Animation == null || m_Animation.skeleton == null)
            {
                Finish();
                return;
            }
            else
            {
                m_Animation.skeleton.A = Alpha.Value;
                StoreResult.Value = true;
                // With EveryFrame on, Finish is skipped and OnUpdate keeps the alpha applied.
                if(!EveryFrame)
                    Finish();
            }
        }

        public override void OnUpdate()
        {
            // Checked again each frame because the component or its skeleton can disappear while
            // the action is still running.
            if (Alpha == null || m_Animation == null || m_Animation.skeleton == null)
                return;

            m_Animation.skeleton.A = Alpha.Value;
            StoreResult.Value = true;
        }
    }
}
