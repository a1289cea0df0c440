/*
 * Attaches to the caster a PowerBuffWhenHealComponent that holds a skill name. Parameter index 2
 * gives the duration and index 3 the skill name string. SetTarget picks the caster and all three
 * effects are off. CastSkill applies the buff for m_AffectTime with a count of 1, then stores the
 * parsed name on the buff. The class only configures the buff; any reaction to hero healing
 * happens inside that buff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 當英雄角色恢復 HP 的時候增加我方怪物的攻擊力
    /// </summary>
    public class MSPowerUpWhenHeroHealComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Buff duration from index 2.
        /// </summary>
        protected float m_AffectTime;
        /// <summary>
        /// Read as a string from index 3 and copied to the buff's CastSkillName; this class never
        /// checks or uses it itself.
        /// </summary>
        protected string m_CastSkillName;

        public MSPowerUpWhenHeroHealComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_AffectTime = m_ParameterParser.GetFloat(2);
                // Without a parser, both fields keep their current values, and m_CastSkillName
                // stays null if never parsed.
                m_CastSkillName = m_ParameterParser.GetString(3);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            m_Target = m_Caster;
            m_TargetTypeObject = TargetType.Monster;
        }

        /// <summary>
        /// 設定特效所使用的變數
        /// </summary>
        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if(m_FsmIsPlayCameraEffect != null)
            {
                m_FsmIsPlayCameraEffect.Value = false;
            }

            if(m_FsmIsPlayScreenEffect != null)
            {
                m_FsmIsPlayScreenEffect.Value = false;
            }

            if(m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = false;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_Caster != null && target != null)
            {
                // The buff type is named by string, so a renamed buff class must be updated here
                // as well.
                PowerBuffWhenHealComponent buff = ApplyBuff.Apply(m_Caster, target, "PowerBuffWhenHealComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as PowerBuffWhenHealComponent;
                if (buff != null)
                {
                    // Set after Apply, so the buff gets its name only once this method runs.
                    buff.CastSkillName = m_CastSkillName;
                }
            }
        }
    }
}
