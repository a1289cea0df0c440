/*
 * Attack that heals the hero team by a share of the damage it dealt. Damage is computed as in
 * HSAttackComponent, and the value ApplyDamage.Apply returns feeds the heal.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSBloodthirstAttackComponent : HSAttackComponent
    {
        protected float m_HealTimes;

        public override void ParseSkillParameters()
        {
            base.ParseSkillParameters();

            if (m_ParameterParser != null)
            {
                m_HealTimes = m_ParameterParser.GetFloat(4);
            }
        }

        public override void CastSkill(GameObject target)
        {
            // A current hero team is also required, because the heal goes to it.
            if (m_HeroComponent != null
                && target != null
                && HeroTeamComponent.Current != null)
            {
                ApplyDamage.ResetParameters();
                ApplyDamage.Power = m_HeroComponent.PowerPoint;
                ApplyDamage.PowerTimes = m_PowerTimes;
                ApplyDamage.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyDamage.CriticalTimes = m_HeroComponent.Critical;

                float damage = ApplyDamage.Apply(m_Caster, target, GetHitCount.Apply(m_Caster, m_SkillType), true);

                ApplyHeal.ResetParameters();
                // Example: a heal factor of 0.2 and 500 damage give a heal power of 100.
                ApplyHeal.Power = m_HealTimes * damage;
                // The heal goes to the hero team object, not to the attacked target.
                ApplyHeal.Apply(m_Caster, HeroTeamComponent.Current.gameObject, false);
            }
        }
    }
}
