/*
 * Moves the target GameObject to a given position among its siblings, but only when it has a
 * RectTransform, then finishes. A missing object or a missing RectTransform just finishes with no
 * change.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("Set Sibling Index")]
    public class SetSiblingIndex : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault GameObjectInstance;

        [RequiredField]
        public FsmInt Index;

        public override void Reset()
        {
            // With the default 0, the object moves to the first sibling slot.
            Index = 0;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(GameObjectInstance);
            if (go == null)
            {
                Finish();
                return;
            }

            RectTransform tran = go.GetComponent<RectTransform>();
            // Objects with only a plain Transform are skipped, so only UI hierarchies are
            // reordered.
            if (null != tran)
            {
                tran.SetSiblingIndex(Index.Value);
            }
            Finish();
        }
    }
}
