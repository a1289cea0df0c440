/*
 * Puts a heal-over-time buff on the caster itself. ParseSkillParameters reads the trigger
 * interval, factor and trigger count from parameter slots 2 to 4, and SetTarget picks the caster.
 * SetEffectVariables turns the camera, screen and bezier effects off. CastSkill attaches a
 * HealOverTimeBuffComponent by name and writes m_Factor into its Power, which the all-monster and
 * HP-ratio subclasses reuse or override.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 持續性對單體目標回復 HP 的技能
    /// </summary>
    public class MSHealOverTimeComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Read from parameter index 2 and passed to ApplyBuff.Apply along with m_TriggerCount.
        /// </summary>
        protected float m_TriggerInterval;
        /// <summary>
        /// Index 3. This class uses it as Power directly, while the ByHPRatio subclass multiplies
        /// it by the caster's Max HP.
        /// </summary>
        protected float m_Factor;
        /// <summary>
        /// Index 4, read as an int and passed to ApplyBuff.Apply as the count.
        /// </summary>
        protected int m_TriggerCount;

        public MSHealOverTimeComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            // Without a parser the fields keep their current values, which are zero if never
            // parsed.
            if (m_ParameterParser != null)
            {
                m_TriggerInterval = m_ParameterParser.GetFloat(2);
                m_Factor = m_ParameterParser.GetFloat(3);
                m_TriggerCount = m_ParameterParser.GetInt(4);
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
                // The as cast gives null when Apply returns nothing or another component type;
                // then no Power is written.
                HealOverTimeBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "HealOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType) as HealOverTimeBuffComponent;
                if (buff != null)
                {
                    buff.Power = m_Factor;
                }
            }
        }
    }
}
