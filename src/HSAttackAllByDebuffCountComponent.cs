/*
 * Uses the buff-count-scaled attack on the TargetType.Monsters group, not a single target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackAllByDebuffCountComponent : HSAttackByDebuffCountComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
