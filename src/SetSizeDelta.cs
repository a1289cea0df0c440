/*
 * PlayMaker action that sets a UI object's RectTransform sizeDelta once on state entry and then
 * finishes. Objects without a RectTransform are left unchanged.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [HutongGames.PlayMaker.TooltipAttribute("Set sizeDelta of RectTransform ")]
	[HutongGames.PlayMaker.ActionCategoryAttribute("UI")]
	public class SetSizeDelta : HutongGames.PlayMaker.FsmStateAction
    {
        [HutongGames.PlayMaker.TooltipAttribute("UI GameObject to be Set ( work for RectTransform only )")]
        public HutongGames.PlayMaker.FsmGameObject Page;
        [HutongGames.PlayMaker.TooltipAttribute("Size in Vector2 ")]
        public HutongGames.PlayMaker.FsmVector2 vector;

        /// <summary>
        /// Nothing is cleared here, so Page and vector keep their values on reset.
        /// </summary>
        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            if (Page != null && Page.Value != null)
            {
                RectTransform rect = Page.Value.GetComponent<RectTransform>();

                if (rect != null)
                {
                    // With no vector variable the size falls back to zero, which makes the rect
                    // exactly its anchor span; with stretched anchors that fills the parent.
                    Vector2 size = Vector2.zero;
                    if(vector != null)
                    {
                        size = vector.Value;
                    }
                    rect.sizeDelta = size;
                }
            }
            Finish();
        }
    }
}
