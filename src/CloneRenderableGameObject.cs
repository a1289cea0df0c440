/*
 * Finds a scene object by path and builds a new copy of it and its active descendants, with only
 * enabled Image and Text components plus a RectTransform, then parents the copy under a chosen
 * object. CloneObject recurses through the children and copies each child's layout onto its copy
 * after parenting it. OnEnter then names the root copy, puts it under ParentObject, and gives it
 * the source's world position, size and scale. The copy is stored in StoreResult whenever one was
 * made, even when ParentObject is empty. The action finishes in the same frame on every path.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;
using Spine;
using System.Reflection;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Clone Renderable Game Object
    /// </summary>
    [ActionCategory("Tutorial")]
    public class CloneRenderableGameObject : FsmStateAction
    {
        /// <summary>
        /// Path handed to GameObject.Find in OnEnter; an empty value means nothing is cloned.
        /// </summary>
        [RequiredField]
        public FsmString ObjectPath;

        /// <summary>
        /// Given to the root copy only when ParentObject has a value; otherwise the copy keeps the
        /// source's name.
        /// </summary>
        [RequiredField]
        public FsmString ObjectName;

        /// <summary>
        /// Reset fills this from a fixed scene path; if it is still null in OnEnter, the copy stays
        /// at the scene root with no position adjustment.
        /// </summary>
        public FsmGameObject ParentObject;

        [ActionSection("Store Result")]

        /// <summary>
        /// Store the result of the buff component
        /// </summary>
        [Tooltip("Store the result of the buff component")]
        [UIHint(UIHint.Variable)]
        public FsmGameObject StoreResult;

        /// <summary>
        /// Copies every instance field declared on the runtime type onto a new component of that
        /// type; private fields of base classes are not enumerated, so those are not copied.
        /// </summary>
        private T CloneComponent<T>(T original, GameObject destination) where T : Component
        {
            var type = original.GetType();
            // The runtime type is used instead of T, so a subclass of Image or Text gets a
            // component of its own subclass.
            var copy = destination.AddComponent(type);
            System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (System.Reflection.FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
            // The callers test this for null before they touch the copy.
            return copy as T;
        }

        private GameObject CloneObject(GameObject source)
        {
            // Inactive objects, including those under an inactive parent, return null, so they and
            // their whole subtree are left out and the caller skips them.
            if ((null != source) && source.activeInHierarchy)
            {
                GameObject destination = new GameObject(source.name);

                Image sourceImageObject = source.GetComponent<Image>();
                // A disabled Image is not carried over, so the copy only shows graphics that were
                // visible.
                if ((null != sourceImageObject) && sourceImageObject.enabled)
                {
                    Image imageObject = CloneComponent<Image>(sourceImageObject, destination);
                    if (null != imageObject)
                    {
                        // Color and material are set again through the properties after the
                        // field copy, so the graphic takes the source values through their setters.
                        imageObject.color = sourceImageObject.color;
                        imageObject.material = sourceImageObject.material;
                    }
                }

                Text sourceTextObject = source.GetComponent<Text>();
                if ((null != sourceTextObject) && sourceTextObject.enabled)
                {
                    Text textObject = CloneComponent<Text>(sourceTextObject, destination);
                    if (null != textObject)
                    {
                        // Color and material are set again through the properties after the
                        // field copy, so the text takes the source values through their setters.
                        textObject.color = sourceTextObject.color;
                        textObject.material = sourceTextObject.material;
                    }
                }

                RectTransform sourceRectTransformObject = source.GetComponent<RectTransform>();
                if (null != sourceRectTransformObject)
                {
                    // Only the component is added here; its layout values are set by the caller
                    // after the copy is parented, either in the child loop or in OnEnter.
                    RectTransform rectTransformObject = destination.AddComponent<RectTransform>();
                }

                // Children are visited in index order, so the copies keep the source's sibling
                // order, minus any inactive children that were skipped.
                for (int iIndex = 0; iIndex < source.transform.childCount; iIndex++)
                {
                    Transform childTransform = source.transform.GetChild(iIndex);
                    if (null != childTransform)
                    {
                        GameObject childObject = CloneObject((childTransform).gameObject);
                        if (null != childObject)
                        {
                            // With false, the copy keeps its local values relative to the new
                            // parent, and the layout copied next is applied in that frame.
                            childObject.transform.SetParent(destination.transform, false);

                            RectTransform childRectTransformObject = (childTransform).gameObject.GetComponent<RectTransform>();
                            if (null != childRectTransformObject)
                            {
                                // This is non-null because CloneObject adds a RectTransform
                                // whenever the source child has one.
                                RectTransform cloneRectTransformObject = childObject.GetComponent<RectTransform>();
                                cloneRectTransformObject.anchorMax = childRectTransformObject.anchorMax;
                                cloneRectTransformObject.anchorMin = childRectTransformObject.anchorMin;
                                cloneRectTransformObject.anchoredPosition = childRectTransformObject.anchoredPosition;
                                cloneRectTransformObject.offsetMax = childRectTransformObject.offsetMax;
                                cloneRectTransformObject.offsetMin = childRectTransformObject.offsetMin;
                                cloneRectTransformObject.pivot = childRectTransformObject.pivot;
                                cloneRectTransformObject.sizeDelta = childRectTransformObject.sizeDelta;
                                cloneRectTransformObject.localScale = childRectTransformObject.localScale;
                                // eulerAngles is the world rotation, so the copy matches the
                                // source child's world rotation, as seen under the copy's parent
                                // at this moment.
                                cloneRectTransformObject.eulerAngles = childRectTransformObject.eulerAngles;
                            }
                            else
                            {
                                // Non-UI children get local rotation and position only; their
                                // scale stays at the default of one.
                                childObject.transform.localEulerAngles = childTransform.localEulerAngles;
                                childObject.transform.localPosition = childTransform.localPosition;
                            }
                        }
                    }
                }

                return destination;
            }
            return null;
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so this stays null if that path is missing
        /// or inactive when Reset runs.
        /// </summary>
        public override void Reset()
        {
            ParentObject = GameObject.Find("TutorialObjectList/ObjectList");
        }

        public override void OnEnter()
        {
            if (!string.IsNullOrEmpty(ObjectPath.Value))
            {
                // A path with slashes is looked up as a hierarchy path, and only active objects
                // are found.
                GameObject gameObject = GameObject.Find(ObjectPath.Value);
                if (null != gameObject)
                {
                    GameObject cloneGameObject = CloneObject(gameObject);
                    if (null != cloneGameObject)
                    {
                        if (null != ParentObject.Value)
                        {
                            cloneGameObject.name = ObjectName.Value;

                            // With false, the local values are kept; the world placement is then
                            // set explicitly below.
                            cloneGameObject.transform.SetParent(ParentObject.Value.transform, false);

                            RectTransform cloneRectTransformObject = cloneGameObject.GetComponent<RectTransform>();
                            if (null != cloneRectTransformObject)
                            {
                                RectTransform rectTransformObject = gameObject.transform as RectTransform;
                                // position is in world space, so the copy sits over the source on
                                // screen wherever the new parent is placed; anchors and pivot keep
                                // the values CloneObject left.
                                cloneRectTransformObject.position = rectTransformObject.position;
                                cloneRectTransformObject.sizeDelta = rectTransformObject.sizeDelta;
                                cloneRectTransformObject.localScale = rectTransformObject.localScale;
                            }
                        }

                        // IsNone is true when no variable is chosen, so the copy is then made but
                        // not stored.
                        if (!StoreResult.IsNone)
                        {
                            StoreResult.Value = cloneGameObject;
                        }
                    }
                }
            }

            Finish();
        }

    }
}
