/*
 * Runs the basic attack against the TargetType.Monsters group instead of one target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackAllComponent : HSAttackComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
