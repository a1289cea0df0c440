/*
 * Attack whose multiplier is looked up in a seven-entry table by how many gems of one type
 * GetInCDGemCountByType reports. The parameters fill the table and the gem type, and SetTarget
 * takes the current monster target. CastSkill picks the table entry, falling back to 1 when the
 * count is outside the table, and then deals damage as the other attacks do.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSGemControlAttackComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Size of the table, and also the bound checked before indexing it.
        /// </summary>
        private static readonly int m_PowerTimesCount = 7;

        protected int m_GemType;
        /// <summary>
        /// Indexed by the gem count returned at cast time.
        /// </summary>
        protected float[] m_PowerTimes = new float[m_PowerTimesCount];

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                // Slot 3 is entry 0, slot 4 is the gem type, and slots 5 to 10 are entries 1 to 6,
                // so the type sits between the first two entries.
                m_PowerTimes[0] = m_ParameterParser.GetFloat(3);
                m_GemType = m_ParameterParser.GetInt(4);
                m_PowerTimes[1] = m_ParameterParser.GetFloat(5);
                m_PowerTimes[2] = m_ParameterParser.GetFloat(6);
                m_PowerTimes[3] = m_ParameterParser.GetFloat(7);
                m_PowerTimes[4] = m_ParameterParser.GetFloat(8);
                m_PowerTimes[5] = m_ParameterParser.GetFloat(9);
                m_PowerTimes[6] = m_ParameterParser.GetFloat(10);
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

            if (m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = true;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (GemPoolComponent.Current != null
                && m_HeroComponent != null
                && target != null)
            {
                // Fallback used when the count cannot index the table.
                float powerTimes = 1f;

                // The int from slot 4 is cast straight to GemComponent.GemType.
                int gemCount = GemPoolComponent.Current.GetInCDGemCountByType((GemComponent.GemType)m_GemType);

                // Example: a count of 2 uses entry 2 (slot 6). A count of 7 or more, or a negative
                // one, keeps 1 rather than the last entry.
                if (gemCount >= 0 && gemCount < m_PowerTimesCount)
                {
                    powerTimes = m_PowerTimes[gemCount];
                }

                ApplyDamage.ResetParameters();
                ApplyDamage.Power = m_HeroComponent.PowerPoint;
                ApplyDamage.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyDamage.PowerTimes = powerTimes;
                ApplyDamage.CriticalTimes = m_HeroComponent.Critical;

                ApplyDamage.Apply(m_Caster, target, GetHitCount.Apply(m_Caster, m_SkillType), true);
            }
        }
    }
}
