/*
 * Scales this UI object uniformly so that it matches a reference panel, once, in Start. Width and
 * height modes use that dimension's ratio. The fill mode takes the height ratio and switches to
 * the width ratio when the scaled width would still be narrower than the reference, so both sides
 * end up covering it. Example: a 720x1280 object against 1200x1920 gives a height ratio of 1.5;
 * since 1200 > 720*1.5 = 1080, it uses 1200/720 ≈ 1.667.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ResolutionComponent : MonoBehaviour
    {
        public enum FitType
        {
            FIT_TYPE_WIDTH = 0,
            FIT_TYPE_HEIGHT,
            FIT_TYPE_FILL_WIDTH_OR_HEIGHT,
        }

        public GameObject ReferencePanel = null;

        public FitType FitTypeObject = FitType.FIT_TYPE_WIDTH;

        private void Start()
        {
            if (ReferencePanel != null)
            {
                RectTransform sourceRecttransform = gameObject.GetComponent<RectTransform>();
                RectTransform refRectTransform = ReferencePanel.GetComponent<RectTransform>();
                if (sourceRecttransform != null && refRectTransform != null)
                {
                    float w = 1f;
                    switch (FitTypeObject)
                    {
                        case FitType.FIT_TYPE_WIDTH:
                            w = refRectTransform.rect.width / sourceRecttransform.rect.width;
                            break;
                        case FitType.FIT_TYPE_HEIGHT:
                            w = refRectTransform.rect.height / sourceRecttransform.rect.height;
                            break;
                        case FitType.FIT_TYPE_FILL_WIDTH_OR_HEIGHT:
                            w = refRectTransform.rect.height / sourceRecttransform.rect.height;
                            if(refRectTransform.rect.width > sourceRecttransform.rect.width * w)
                            {
                                w = refRectTransform.rect.width / sourceRecttransform.rect.width;
                            }
                            break;
                    }

                    // Z is left at 1, and the scale is applied only once, so later changes to
                    // either rect are not followed.
                    gameObject.transform.localScale = new Vector3(w, w, 1);
                }
            }
        }
    }
}
