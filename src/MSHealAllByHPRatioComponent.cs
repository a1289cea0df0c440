/*
 * Heals monsters by a share of each target's own maximum HP. It inherits all-monster targeting and
 * the factor parsing, and replaces only CastSkill, so Power is Max times m_Factor rather than a
 * flat value.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據目標 HP 比例作治療 (治療全部怪物)
    /// </summary>
    public class MSHealAllByHPRatioComponent : MSHealAllComponent
    {
        public MSHealAllByHPRatioComponent() : base()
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
                // A target without an HpPropertyComponent gets no heal at all.
                if (targetHp != null)
                {
                    ApplyHeal.ResetParameters();
                    // Example: a target with Max 800 and m_Factor 0.25 gets Power 200.
                    ApplyHeal.Power = targetHp.Max * m_Factor;
                    ApplyHeal.CriticalTimes = m_MonsterComponent.Critical;
                    ApplyHeal.Apply(m_Caster, target, false);
                }
            }
        }
    }
}
