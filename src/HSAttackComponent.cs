/*
 * Base single-target attack skill. It reads one multiplier, targets the hero team's current
 * monster target, and deals damage scaled by the hero's power, equipment power and critical
 * values. Several attack skills derive from it and override CastSkill or SetTarget while reusing
 * its parsing and effect setup.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Damage multiplier from slot 3; subclasses call the base parser to fill it.
        /// </summary>
        protected float m_PowerTimes;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_PowerTimes = m_ParameterParser.GetFloat(3);
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                m_Target = HeroTeamComponent.Current.GetCurrentTarget();
            }
            m_TargetTypeObject = TargetType.Monster;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            // The base setup runs first, then the FSM path flag is turned on if that variable
            // exists.
            if (m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = true;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                // Clears earlier ApplyDamage inputs so that only this hero's values are used.
                ApplyDamage.ResetParameters();
                ApplyDamage.Power = m_HeroComponent.PowerPoint;
                ApplyDamage.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyDamage.PowerTimes = m_PowerTimes;
                ApplyDamage.CriticalTimes = m_HeroComponent.Critical;

                // The hit count comes from GetHitCount for this caster and skill type.
                ApplyDamage.Apply(m_Caster, target, GetHitCount.Apply(m_Caster, m_SkillType), true);
            }
        }
    }
}
