/*
 * Finds the first component of StoreComponent's ObjectType on the target object or its descendants
 * and stores it, or null when none is found. It runs once, or every frame with EveryFrame.
 * GetOwnerDefaultTarget resolves the target to either the FSM's owner or the chosen object.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.UnityObject)]
    public class GetComponentInChildren : FsmStateAction
    {
        [Tooltip("The GameObject that owns the component.")]
        public FsmOwnerDefault GameObjectInstance;

        [Tooltip(
            "Store the component in an Object variable.\nNOTE: Set theObject variable's Object Type to get a component of that type. E.g., set Object Type to UnityEngine.AudioListener to get the AudioListener component on the camera."
            )]
        [UIHint(UIHint.Variable)]
        public FsmObject StoreComponent;

        [Tooltip("Repeat every frame.")]
        public bool EveryFrame;

        public override void Reset()
        {
            GameObjectInstance = null;
            StoreComponent = null;
            EveryFrame = false;
        }

        public override void OnEnter()
        {
            DoGetComponent();

            if (!EveryFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetComponent();
        }

        /// <summary>
        /// GetComponentInChildren checks the object itself first and then its children, and with
        /// this overload it skips inactive children.
        /// </summary>
        void DoGetComponent()
        {
            if (StoreComponent == null)
            {
                return;
            }
            GameObject go = Fsm.GetOwnerDefaultTarget(GameObjectInstance);
            // With no target, the previously stored value is left unchanged.
            if (go == null)
            {
                return;
            }

            StoreComponent.Value = go.GetComponentInChildren(StoreComponent.ObjectType);
        }
    }
}
