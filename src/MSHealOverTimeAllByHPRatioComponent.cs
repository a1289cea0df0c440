/*
 * Puts the caster-HP-ratio heal-over-time buff on all monsters. Only targeting changes here, to a
 * null target with type Monsters; parsing and CastSkill come from
 * MSHealOverTimeByHPRatioComponent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據目標 HP 的比例對所有怪物造成持續治療
    /// </summary>
    public class MSHealOverTimeAllByHPRatioComponent : MSHealOverTimeByHPRatioComponent
    {
        public MSHealOverTimeAllByHPRatioComponent() : base()
        {
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
