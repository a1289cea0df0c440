/*
 * Heals the target by a flat amount: the factor parsed by HSHealComponent becomes the heal power
 * directly, with no multiplier, while equipment power and critical rate still come from the
 * casting hero.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治疗-固定数值
    /// </summary>
    public class HSHealByAmountComponent : HSHealComponent
    {
        public override void CastSkill(GameObject target)
        {
            if (target != null && m_HeroComponent != null)
            {
                ApplyHeal.ResetParameters();
                ApplyHeal.Power = m_Factor;
                ApplyHeal.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyHeal.CriticalTimes = m_HeroComponent.Critical;
                ApplyHeal.Apply( m_Caster, target );
            }
        }
    }
}
