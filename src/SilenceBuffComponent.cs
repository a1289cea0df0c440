/*
 * A buff that blocks the buffed object's actions. After base setup it moves its effect under the
 * object's grandparent, leaving it in place when there is no grandparent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Silence buff data
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SilenceBuffComponent")]
    public class SilenceBuffComponent : BuffDebuffComponent
    {
        public override void Start()
        {
            base.Start();

            if (null != m_Effect &&
                null != gameObject.transform.parent &&
                null != gameObject.transform.parent.transform.parent)
            {
                // Reset parent
                m_Effect.transform.SetParent(gameObject.transform.parent.transform.parent);
                // A zero local position puts the effect at the grandparent's origin.
                m_Effect.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Blocks actions
        /// </summary>
        public override bool IsActionBlockable()
        {
            return true;
        }
    }
}
