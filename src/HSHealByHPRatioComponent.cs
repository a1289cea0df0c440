/*
 * Heals the target by a share of the team's total HP. Power is TotalHP times the factor, so 2000 ×
 * 0.1 gives 200, with the hero's critical rate and no equipment power set.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治疗-全队生命值百分比
    /// </summary>
    public class HSHealByHPRatioComponent : HSHealComponent
    {
        public override void CastSkill( GameObject target )
        {
            if ( target != null && HeroTeamComponent.Current != null && m_HeroComponent != null )
            {
                ApplyHeal.ResetParameters();
                ApplyHeal.Power = HeroTeamComponent.Current.TotalHP * m_Factor;
                ApplyHeal.CriticalTimes = m_HeroComponent.Critical;
                ApplyHeal.Apply( m_Caster, target );
            }
        }
    }
}
