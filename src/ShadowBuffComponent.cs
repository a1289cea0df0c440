/*
 * A buff that, after base setup, moves its effect under the grandparent of the buffed object and
 * centres it there; without a parent and a grandparent, the effect stays where the base setup put
 * it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Shadow buff data
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ShadowBuffComponent")]
    public class ShadowBuffComponent : BuffDebuffComponent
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
                m_Effect.transform.localPosition = Vector3.zero;
            }
        }
    }
}
