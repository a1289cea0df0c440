/*
 * Heal-over-time variant whose power is a share of the team's total HP instead of the hero's
 * attack. Interval, factor and trigger count come from HSHealOverTimeComponent's parsing.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根据团队生命值设置治疗量组件
    /// </summary>
    public class HSHealOverTimeByHPRatioComponent : HSHealOverTimeComponent
    {
        public override void CastSkill( GameObject target )
        {
            if ( target != null && HeroTeamComponent.Current != null )
            {
                HealOverTimeBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "HealOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType ) as HealOverTimeBuffComponent;

                if ( buff != null )
                {
                    // For example, a TotalHP of 2000 and a factor of 0.05 give a power of 100.
                    buff.Power = HeroTeamComponent.Current.TotalHP * m_Factor;
                }
            }
            
        }
    }
}
