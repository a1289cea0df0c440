/*
 * Uses the above-ratio bonus attack on the TargetType.Monsters group, not a single target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackAllByAboveHPRatioComponent : HSAttackByAboveHPRatioComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
