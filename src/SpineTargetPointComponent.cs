using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Sits on a skeleton and gives the world point that skill effects, trails and the target mark
    /// aim at: the first of the target bones the skeleton has, or the skeleton's own position.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SpineTargetPointComponent")]
    public class SpineTargetPointComponent : MonoBehaviour
    {
        [SerializeField]
        protected string[] m_TargetBoneNames = new string[] { "target", "hit", "body" };

        protected SkeletonRenderer m_SkeletonRenderer;

        public Vector3 WorldTargetPoint
        {
            get
            {
                if (null == m_SkeletonRenderer)
                {
                    m_SkeletonRenderer = gameObject.GetComponent<SkeletonRenderer>();
                }

                if (null != m_SkeletonRenderer && null != m_SkeletonRenderer.skeleton && null != m_TargetBoneNames)
                {
                    for (int i = 0; i < m_TargetBoneNames.Length; i++)
                    {
                        var bone = m_SkeletonRenderer.skeleton.FindBone(m_TargetBoneNames[i]);
                        if (null != bone)
                        {
                            return m_SkeletonRenderer.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0f));
                        }
                    }
                }

                return transform.position;
            }
        }
    }
}
