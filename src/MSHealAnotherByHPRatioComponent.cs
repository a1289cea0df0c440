/*
 * Heals the other monster with the lowest HP by a share of that target's maximum HP. Targeting
 * comes from MSHealAnotherComponent, and only CastSkill is replaced so Power is Max times
 * m_Factor.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據目標 HP 比例作治療 (治療最少 HP 的怪物)
    /// </summary>
    public class MSHealAnotherByHPRatioComponent : MSHealAnotherComponent
    {
        public MSHealAnotherByHPRatioComponent() : base()
        {
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                HpPropertyComponent targetHp = target.GetComponent<HpPropertyComponent>();
                // When the chosen monster has no HpPropertyComponent, the cast does nothing.
                if (targetHp != null)
                {
                    ApplyHeal.ResetParameters();
                    // Example: Max 1200 with m_Factor 0.1 gives Power 120.
                    ApplyHeal.Power = targetHp.Max * m_Factor;
                    ApplyHeal.CriticalTimes = m_MonsterComponent.Critical;
                    ApplyHeal.Apply(m_Caster, target, false);
                }
            }
        }
    }
}
