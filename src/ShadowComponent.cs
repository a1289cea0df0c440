using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The ground shadow under a monster's skeleton. Once given the skeleton it follows it each
    /// frame: it fades with the skeleton's alpha, so it appears as the monster fades in, and it
    /// keeps under the followed bone horizontally.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ShadowComponent")]
    public class ShadowComponent : MonoBehaviour
    {
        /// <summary>
        /// Bone the shadow stays under; with no such bone only the alpha is followed.
        /// </summary>
        [SerializeField]
        protected string m_FollowBoneName = "root";

        protected SkeletonRenderer m_SkeletonRenderer;
        protected Image m_Image;
        protected float m_BaseAlpha = 1f;

        public void Init(SkeletonRenderer skeletonRenderer)
        {
            m_SkeletonRenderer = skeletonRenderer;
            m_Image = gameObject.GetComponent<Image>();
            if (null != m_Image)
            {
                m_BaseAlpha = m_Image.color.a;
            }
            Follow();
        }

        void LateUpdate()
        {
            Follow();
        }

        protected void Follow()
        {
            if (null == m_SkeletonRenderer || null == m_SkeletonRenderer.skeleton)
            {
                return;
            }

            var skeleton = m_SkeletonRenderer.skeleton;
            if (null != m_Image)
            {
                Color color = m_Image.color;
                color.a = m_BaseAlpha * skeleton.A;
                m_Image.color = color;
            }

            if (!string.IsNullOrEmpty(m_FollowBoneName))
            {
                var bone = skeleton.FindBone(m_FollowBoneName);
                if (null != bone)
                {
                    // Bone coordinates are in skeleton space; only x is taken over, so the shadow
                    // stays on the ground while the body jumps.
                    Vector3 bonePosition = m_SkeletonRenderer.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
                    Vector3 position = transform.position;
                    position.x = bonePosition.x;
                    transform.position = position;
                }
            }
        }
    }
}
