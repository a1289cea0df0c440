using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Runs the gem-count-scaled attack against the TargetType.Monsters group instead of one
    /// target.
    /// </summary>
    public class HSGemControlAttackAllComponent : HSGemControlAttackComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
