using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Keeps its object on a bone of a skeleton, moved by PositionOffset in skeleton space, e.g. an
    /// aura on a monster's "head" bone. The depth of the object is kept.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SpineBoneBinderComponent")]
    public class SpineBoneBinderComponent : MonoBehaviour
    {
        public SkeletonRenderer SpineObject;

        public Vector2 PositionOffset = Vector2.zero;

        public string BindingBoneName;

        void LateUpdate()
        {
            if (null == SpineObject || null == SpineObject.skeleton || string.IsNullOrEmpty(BindingBoneName))
            {
                return;
            }

            var bone = SpineObject.skeleton.FindBone(BindingBoneName);
            if (null != bone)
            {
                Vector3 bonePosition = SpineObject.transform.TransformPoint(
                    new Vector3(bone.WorldX + PositionOffset.x, bone.WorldY + PositionOffset.y, 0f));
                bonePosition.z = transform.position.z;
                transform.position = bonePosition;
            }
        }
    }
}
