/*
 * Creates a named holder object under a parent, with a child named "Image" that shows SpriteObject
 * at the sprite's pixel size, optionally driven by an Animator using ControllerObject. The holder
 * takes Position as its local position and the image child takes Pivot. If ParentObject is empty,
 * a fixed scene path is looked up and written back into the variable. Nothing is created when
 * ObjectName is empty, the sprite is missing or no parent is found. The action finishes at once
 * either way and leaves the created objects in place.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Display Image With Animation
    /// </summary>
    [ActionCategory("UI")]
	[Tooltip("Display image sprite with animation")]
    public class DisplayImageWithAnimation : FsmStateAction
    {
        public FsmGameObject ParentObject;

        public FsmString ObjectName;

        public Sprite SpriteObject;

        public FsmVector3 Position;

        public FsmVector2 Pivot;

        public RuntimeAnimatorController ControllerObject;

        public override void Reset()
        {
            ObjectName = null;
            Position = null;
            // A fresh FsmVector2 is made so the pivot defaults to the centre rather than to none.
            Pivot = new FsmVector2();
            if (Pivot != null)
            {
                Pivot.Value = new Vector2(0.5f, 0.5f);
            }
            ParentObject = null;
        }

        public override void OnEnter()
        {
            if ((ParentObject.IsNone) || (null == ParentObject.Value))
            {
                // GameObject.Find returns null when the path is missing or inactive, which makes
                // the check below skip creation.
                ParentObject.Value = GameObject.Find("TutorialObjectList/ObjectList");
            }

            if (!string.IsNullOrEmpty(ObjectName.Value) && null != SpriteObject && null != ParentObject.Value)
            {
                // The holder has a plain Transform, while the Image child gets a RectTransform
                // from the UI component.
                GameObject gameObject = new GameObject(ObjectName.Value);
                GameObject imageObject = new GameObject("Image");
                if ((gameObject != null) && (imageObject != null))
                {
                    // With false, the local values are kept, so Position below is relative to the
                    // parent.
                    gameObject.transform.SetParent(ParentObject.Value.transform, false);
                    imageObject.transform.SetParent(gameObject.transform, false);
                    if (Position != null)
                    {
                        gameObject.transform.localPosition = Position.Value;
                    }

                    Image mainImage = imageObject.AddComponent<Image>();
                    if (mainImage != null)
                    {
                        mainImage.sprite = SpriteObject;
                        RectTransform rectTransformObject = imageObject.GetComponent<RectTransform>();
                        if (rectTransformObject != null)
                        {
                            // rect.size is the sprite's size in texture pixels, so a 64 by 32
                            // sprite gets a 64 by 32 rect.
                            rectTransformObject.sizeDelta = SpriteObject.rect.size;
                        }
                        if (Pivot != null)
                        {
                            // The pivot decides which point of the sprite sits at the holder's
                            // origin; (0, 0) puts its bottom-left corner there.
                            rectTransformObject.pivot = Pivot.Value;
                        }
                    }

                    if (ControllerObject != null)
                    {
                        // The Animator sits on the image child, so the controller's clips act on
                        // that object and its Image.
                        Animator m_Animator = imageObject.AddComponent<Animator>();
                        if (null != m_Animator)
                        {
                            m_Animator.runtimeAnimatorController = ControllerObject;
                        }
                    }
                }
            }

            Finish();
        }
    }
}
