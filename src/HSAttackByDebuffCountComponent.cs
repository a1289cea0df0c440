/*
 * Single-target attack whose multiplier grows with the number of buffs or debuffs on the target,
 * as counted by GetBuffCount, and is capped. The base multiplier comes from slot 3 via
 * HSAttackComponent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAttackByDebuffCountComponent : HSAttackComponent
    {
        protected float m_BuffDebuffTimes;
        protected float m_MaxTimes;
        protected bool m_IsBuff;

        public override void ParseSkillParameters()
        {
            base.ParseSkillParameters();

            if (m_ParameterParser != null)
            {
                // Slot 4 is added once per counted buff, slot 5 is the cap, and slot 6 chooses
                // which kind GetBuffCount counts.
                m_BuffDebuffTimes = m_ParameterParser.GetFloat(4);
                m_MaxTimes = m_ParameterParser.GetFloat(5);
                m_IsBuff = m_ParameterParser.GetBool(6);
            }
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                int count = GetBuffCount.Apply(target, m_IsBuff);
                // Example: 3 counted at 0.5 each plus a base of 1 give 2.5, and a cap of 2 cuts
                // that to 2. The lower bound keeps the result from going below 0.
                float powerTimes = Mathf.Clamp(count * m_BuffDebuffTimes + m_PowerTimes, 0, m_MaxTimes);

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
