using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Applies the damage-over-time buff to the TargetType.Monsters group instead of one target.
    /// </summary>
    public class HSDamageOverTimeAllComponent : HSDamageOverTimeComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
