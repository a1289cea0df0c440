/*
 * Reparents the owner-default target object when the state is entered, then forces its local
 * rotation to identity and finishes straight away, so it acts once per state entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Sets the Parent of a Game Object.")]
    [ActionCategory(ActionCategory.GameObject)]
    public class SetRectTransformParentAction : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Game Object to parent.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The new parent for the Game Object.")]
        public FsmGameObject parent;

        [Tooltip("Stay the position in world space")]
        public FsmBool worldPositionStays;

        public override void Reset()
        {
            gameObject = null;
            parent = null;
            worldPositionStays = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
            {
                // A null parent value moves the object to the scene root. With worldPositionStays
                // true the object keeps its world pose; with false it keeps its current local
                // values under the new parent.
                go.transform.SetParent((parent.Value == null) ? null : parent.Value.transform, worldPositionStays.Value);
                // This runs after the reparent, so the final local rotation is identity whatever
                // worldPositionStays was.
                go.transform.localRotation = Quaternion.identity;
            }
            Finish();
        }
    }
}
