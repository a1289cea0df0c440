/*
 * Reuses hero power-down targeting, effects and parameters (factor and duration), but applies a
 * DamageBuffComponent to the hero team. It sets the buff's DamageTimes instead of PowerTimes.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 增加英雄受到的攻擊力
    /// </summary>
    public class MSHeroDamageUpComponent : MSHeroPowerDownComponent
    {
        public MSHeroDamageUpComponent() : base()
        {
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                // Duration is m_AffectTime with a count of 1; a null or differently typed result
                // leaves DamageTimes unset.
                DamageBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "DamageBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as DamageBuffComponent;
                if (buff != null)
                {
                    buff.DamageTimes = m_Factor;
                }
            }
        }
    }
}
