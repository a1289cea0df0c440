/*
 * A state-machine action that, on entering, destroys the page object it is given, detaches it and
 * clears that variable. It then scans the canvas object's children and stores one whose tag
 * matches in the result variable, finishing in the same step.
 */
using UnityEngine;
using GalriVo.Inverse;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UI")]
    [Tooltip("Pop Page from Canvas and Store a Page to be last page (topest order)")]
    public class PopPageAction : FsmStateAction
    {
        [RequiredField]
        [Tooltip("UI Canvas GameObject to be Set")]
        public FsmGameObject Canvas;

        [Tooltip("UI Page GameObject to be Set")]
        public FsmGameObject Page;

        [Tooltip("The Tag of child to set for.")]
        [UIHint(UIHint.Tag)]
        [RequiredField]
        public FsmString tag;

        [Tooltip("Store the child in a GameObject variable.")]
        [UIHint(UIHint.Variable)]
        public FsmGameObject storeResult;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            if (Page != null && Page.Value != null)
            {
                // Destroy takes effect at the end of the frame, so the object can still be
                // detached and its reference cleared on the next lines.
                GameObject.Destroy(Page.Value);
                Page.Value.transform.SetParent(null);
                Page.Value = null;
            }

            if (Canvas != null && Canvas.Value != null)
            {
                GameObject nodes = Canvas.Value;

                // Only direct children are checked. With several matches the loop keeps going, so
                // the last match in sibling order is stored; with none, the result keeps its
                // earlier value.
                for (int i = 0; i < nodes.transform.childCount; i++)
                {
                    Transform child = nodes.transform.GetChild(i);

                    if (child.tag == tag.Value)
                    {
                        storeResult.Value = child.gameObject;
                    }
                }
            }

            Finish();
        }
    }
}
