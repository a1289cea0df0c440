using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Runs the damage-then-heal attack against the TargetType.Monsters group rather than one
    /// target.
    /// </summary>
    public class HSBloodthirstAttackAllComponent : HSBloodthirstAttackComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
