/*
 * Casts the inherited ATB buff with no single target, using the TargetType.Monsters group instead.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAffectATBAllComponent : HSAffectATBComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
