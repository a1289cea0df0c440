/*
 * Variant of the above-ratio attack that grants the bonus while the hero team's HPRatio is
 * strictly below the threshold. Parsing and targeting are inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackByBelowHPRatioComponent : HSAttackByAboveHPRatioComponent
    {
        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null
                && HeroTeamComponent.Current != null)
            {
                float powerTimes = m_PowerTimes;
                // Example: base 2, bonus 1, threshold 0.3 and HPRatio 0.2 give 3. At exactly 0.3
                // the multiplier stays 2.
                if (HeroTeamComponent.Current.HPRatio < m_HPRatio)
                {
                    powerTimes += m_ExtraPowerTimes;
                }

                ApplyDamage.ResetParameters();
                ApplyDamage.Power = m_HeroComponent.PowerPoint;
                ApplyDamage.PowerTimes = powerTimes;
                ApplyDamage.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyDamage.CriticalTimes = m_HeroComponent.Critical;

                ApplyDamage.Apply(m_Caster, target, GetHitCount.Apply(m_Caster, m_SkillType), true);
            }
        }
    }
}
