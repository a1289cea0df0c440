/*
 * Uses the below-ratio bonus attack on the TargetType.Monsters group, not a single target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackAllByBelowHPRatioComponent : HSAttackByBelowHPRatioComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
