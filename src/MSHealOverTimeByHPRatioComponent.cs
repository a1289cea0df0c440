/*
 * Heal-over-time skill whose buff Power is a share of the caster's maximum HP rather than a flat
 * factor. Interval, factor and count parsing, and targeting of the caster, are inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據施放者 HP 的比例對單體目標造成持續性治療
    /// </summary>
    public class MSHealOverTimeByHPRatioComponent : MSHealOverTimeComponent
    {
        public MSHealOverTimeByHPRatioComponent() : base()
        {
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_Caster != null && target != null)
            {
                // The power comes from the caster's HP, not the target's. If the caster has no
                // HpPropertyComponent, the buff is still applied but this method sets no Power on
                // it.
                HpPropertyComponent casterHpComponent = m_Caster.GetComponent<HpPropertyComponent>();

                HealOverTimeBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "HealOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as HealOverTimeBuffComponent;
                if (casterHpComponent != null && buff != null)
                {
                    // Example: caster Max 1000 with m_Factor 0.05 gives Power 50.
                    buff.Power = casterHpComponent.Max * m_Factor;
                }
            }
        }
    }
}
