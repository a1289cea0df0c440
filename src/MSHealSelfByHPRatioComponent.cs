/*
 * Heals with a power scaled by the target's maximum HP. Inherited SetTarget makes the target the
 * caster itself, so in practice the caster heals a share of its own Max.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據施放者 HP 的比例作治療 (治療自己)
    /// </summary>
    public class MSHealSelfByHPRatioComponent : MSHealSelfComponent
    {
        public MSHealSelfByHPRatioComponent() : base()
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
                // No HpPropertyComponent on the target means no heal.
                if (targetHp != null)
                {
                    ApplyHeal.ResetParameters();
                    // Example: Max 500 and m_Factor 0.2 give Power 100.
                    ApplyHeal.Power = targetHp.Max * m_Factor;
                    ApplyHeal.CriticalTimes = m_MonsterComponent.Critical;
                    ApplyHeal.Apply(m_Caster, target, false);
                }
            }
        }
    }
}
