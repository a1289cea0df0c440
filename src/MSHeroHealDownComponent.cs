/*
 * Reuses hero power-down targeting, effects and parameters, but applies a HealBuffComponent to the
 * hero team. It sets the buff's HealTimes to m_Factor.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 減少英雄受到的治療
    /// </summary>
    public class MSHeroHealDownComponent : MSHeroPowerDownComponent
    {
        public MSHeroHealDownComponent() : base()
        {
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                // Duration is m_AffectTime with a count of 1; if the result is not a
                // HealBuffComponent, no multiplier is set.
                HealBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "HealBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as HealBuffComponent;
                if (buff != null)
                {
                    buff.HealTimes = m_Factor;
                }
            }
        }
    }
}
