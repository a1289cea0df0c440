/*
 * Single-target attack whose multiplier gains a bonus while the hero team's HPRatio is strictly
 * above a threshold. Targeting and the slot-3 base multiplier come from HSAttackComponent, and
 * this class adds two more slots.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackByAboveHPRatioComponent : HSAttackComponent
    {
        protected float m_HPRatio;

        protected float m_ExtraPowerTimes;

        public override void ParseSkillParameters()
        {
            // Reads slot 3 into m_PowerTimes first; slots 4 and 5 are read here.
            base.ParseSkillParameters();

            if (m_ParameterParser != null)
            {
                m_HPRatio = m_ParameterParser.GetFloat(4);

                m_ExtraPowerTimes = m_ParameterParser.GetFloat(5);
            }
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null
                && HeroTeamComponent.Current != null)
            {
                float powerTimes = m_PowerTimes;
                // Example: base 2, bonus 1.5, threshold 0.5 and team HPRatio 0.8 give 3.5. A ratio
                // equal to the threshold gets no bonus.
                if (HeroTeamComponent.Current.HPRatio > m_HPRatio)
                {
                    powerTimes += m_ExtraPowerTimes;
                }

                // Clears any inputs left on ApplyDamage before this cast's values are set.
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
