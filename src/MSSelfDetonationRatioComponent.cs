/*
 * Self-detonation whose explosion damage is a share of the caster monster's current HP at cast
 * time. Targeting, effects and the fixed interval come from MSSelfDetonationComponent; parsing and
 * CastSkill are replaced.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據自己的血量比例持續性爆炸
    /// </summary>
    public class MSSelfDetonationRatioComponent : MSSelfDetonationComponent
    {
        /// <summary>
        /// 比例
        /// </summary>
        protected float m_Ratio;

        public MSSelfDetonationRatioComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                // The base parsing is not called, so index 2 is read as this ratio and m_Damage
                // stays at its default of zero.
                m_Ratio = m_ParameterParser.GetFloat(2);
            }
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                SelfDetonationBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "SelfDetonationBuffComponent", m_Interval, 1, m_SkillPrefabName, false, m_SkillType) as SelfDetonationBuffComponent;
                if (buff != null)
                {
                    buff.ExplosionInterval = m_Interval;
                    // Damage is taken once, from current HP at this call: CurrentHP 600 with
                    // m_Ratio 0.5 gives ExplosionDamage 300.
                    buff.ExplosionDamage = m_MonsterComponent.CurrentHP * m_Ratio;
                    buff.CriticalTimes = m_MonsterComponent.Critical;
                }
            }
        }
    }
}
