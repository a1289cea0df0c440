/*
 * Heal on the hero team whose multiplier is looked up in a seven-entry table by the count
 * GetInCDGemCountByType returns for one gem type. It mirrors the gem-control attack. The result
 * goes to ApplyHeal together with the hero's power, equipment power and critical value, and the
 * path flag is turned off.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSGemControlHealComponent : HeroSkillCastComponent
    {
        private static readonly int m_HealTimesCount = 7;

        protected int m_GemType;
        /// <summary>
        /// Indexed by gem count; the entries come from slots 3 and 5 to 10.
        /// </summary>
        protected float[] m_HealTimes = new float[m_HealTimesCount];

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_HealTimes[0] = m_ParameterParser.GetFloat(3);

                // Slot 4 is the gem type, read between entry 0 and entry 1.
                m_GemType = m_ParameterParser.GetInt(4);

                m_HealTimes[1] = m_ParameterParser.GetFloat(5);
                m_HealTimes[2] = m_ParameterParser.GetFloat(6);
                m_HealTimes[3] = m_ParameterParser.GetFloat(7);
                m_HealTimes[4] = m_ParameterParser.GetFloat(8);
                m_HealTimes[5] = m_ParameterParser.GetFloat(9);
                m_HealTimes[6] = m_ParameterParser.GetFloat(10);
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                m_Target = HeroTeamComponent.Current.gameObject;
            }
            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = false;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (GemPoolComponent.Current != null
                && m_HeroComponent != null
                && target != null)
            {
                // Stays 1 when the count is negative or 7 or more.
                float powerTimes = 1f;
                int gemCount = GemPoolComponent.Current.GetInCDGemCountByType((GemComponent.GemType)m_GemType);

                if (gemCount >= 0 && gemCount < m_HealTimesCount)
                {
                    // Example: a count of 0 uses entry 0 (slot 3), and a count of 6 uses entry 6
                    // (slot 10).
                    powerTimes = m_HealTimes[gemCount];
                }

                // Clears earlier heal inputs before this cast's values are set.
                ApplyHeal.ResetParameters();
                ApplyHeal.Power = m_HeroComponent.PowerPoint;
                ApplyHeal.PowerTimes = powerTimes;
                ApplyHeal.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyHeal.CriticalTimes = m_HeroComponent.Critical;

                // The heal lands on the target argument.
                ApplyHeal.Apply(m_Caster, target, false);
            }
        }
    }
}
