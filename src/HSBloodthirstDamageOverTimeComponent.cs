/*
 * Hero skill that applies a DamageOverTimeAndHealCasterBuffComponent to the hero team's current
 * monster target. It then loads the buff with the hero's power, a damage multiplier, a heal factor
 * and equipment power. Unlike HSDamageOverTimeComponent, it does not override SetEffectVariables.
 * The hero values are read when CastSkill runs.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSBloodthirstDamageOverTimeComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Slot 3, passed as the buff's time argument and paired with the trigger count.
        /// </summary>
        protected float m_TriggerInterval;

        protected float m_PowerTimes;
        protected int m_TriggerCount;
        protected float m_HealTimes;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_TriggerInterval = m_ParameterParser.GetFloat(3);

                m_PowerTimes = m_ParameterParser.GetFloat(4);

                // Slot 5, read as an int and passed as the count argument of ApplyBuff.Apply.
                m_TriggerCount = m_ParameterParser.GetInt(5);

                // Slot 6, assigned to the buff's HealTimes.
                m_HealTimes = m_ParameterParser.GetFloat(6);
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

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                DamageOverTimeAndHealCasterBuffComponent item = ApplyBuff.Apply(m_Caster
                     , target
                     , "DamageOverTimeAndHealCasterBuffComponent"
                     , m_TriggerInterval
                     , m_TriggerCount
                     , m_SkillPrefabName
                     , false, m_SkillType) as DamageOverTimeAndHealCasterBuffComponent;

                // Skipped if the applied buff is not of this type, and then none of its fields are
                // set by this code.
                if (item != null)
                {
                    item.Power = m_HeroComponent.PowerPoint;
                    item.PowerTimes = m_PowerTimes;
                    item.HealTimes = m_HealTimes;
                    item.EquipmentPower = m_HeroComponent.EquipmentPower;
                }
            }
        }
    }
}
