// Get the GameObject in Component

using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Copies the GameObject that holds the component in TargetComponent into Store, once on entry
    /// or every frame with EveryFrame.
    /// </summary>
    [ActionCategory(ActionCategory.GameObject)]
    public class GetGameObjectInComponent : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        public FsmObject TargetComponent;

        [UIHint(UIHint.Variable)]
        public FsmGameObject Store;

        public bool EveryFrame;

        public override void Reset()
        {
            Store = null;
            TargetComponent = null;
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

        void DoGetComponent()
        {
            if (Store == null)
            {
                return;
            }

            if (TargetComponent == null)
            {
                return;
            }

            // Components that are not MonoBehaviours, such as a Transform or a Collider, give null
            // here, so Store keeps its earlier value.
            MonoBehaviour component = (TargetComponent.Value as MonoBehaviour);
            if (component == null)
                return;

            Store.Value = component.gameObject;

        }
    }
}
