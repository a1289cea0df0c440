/*
 * Hero skill that places a DamageOverTimeBuffComponent on the hero team's current monster target.
 * Slot 3 gives the interval used as the buff time, slot 4 the damage multiplier and slot 5 the
 * trigger count. CastSkill then fills the buff with the hero's power and equipment power.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSDamageOverTimeComponent : HeroSkillCastComponent
    {
        protected float m_TriggerInterval;

        protected float m_PowerTimes;
        /// <summary>
        /// Read with GetInt and passed as the count argument.
        /// </summary>
        protected int m_TriggerCount;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_TriggerInterval = m_ParameterParser.GetFloat(3);

                m_PowerTimes = m_ParameterParser.GetFloat(4);

                m_TriggerCount = m_ParameterParser.GetInt(5);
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

            // After the base setup, the path flag is turned on when the FSM variable exists.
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
                // The interval and trigger count take the time and count positions, where the
                // other buffs pass a time and 1.
                DamageOverTimeBuffComponent item = ApplyBuff.Apply(m_Caster
                     , target
                     , "DamageOverTimeBuffComponent"
                     , m_TriggerInterval
                     , m_TriggerCount
                     , m_SkillPrefabName
                     , false, m_SkillType) as DamageOverTimeBuffComponent;

                if (item != null)
                {
                    // Set only after the as-cast succeeds; the hero values are read at cast time.
                    item.Power = m_HeroComponent.PowerPoint;
                    item.PowerTimes = m_PowerTimes;
                    item.EquipmentPower = m_HeroComponent.EquipmentPower;
                }
            }
        }
    }
}
