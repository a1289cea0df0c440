/*
 * Base monster heal skill. It reads one factor from parameter index 2, targets the caster and
 * turns off the camera, screen and bezier effects. It heals the target through ApplyHeal using
 * that factor as flat Power and the caster monster's Critical value. The all, another, ratio and
 * hero-team heal skills derive from it and replace targeting, CastSkill or both.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治療自己
    /// </summary>
    public class MSHealSelfComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// A flat heal power here; subclasses use it as a multiplier of a max HP or of the hero
        /// team's total HP.
        /// </summary>
        protected float m_Factor;

        public MSHealSelfComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                // Only index 2 is read; with no parser, m_Factor keeps its prior value.
                m_Factor = m_ParameterParser.GetFloat(2);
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
            // m_MonsterComponent is checked rather than m_Caster because its Critical value is
            // read for the heal.
            if (m_MonsterComponent != null && target != null)
            {
                // ResetParameters runs first so values from an earlier use of ApplyHeal do not
                // carry into this heal.
                ApplyHeal.ResetParameters();
                ApplyHeal.Power = m_Factor;
                ApplyHeal.CriticalTimes = m_MonsterComponent.Critical;
                ApplyHeal.Apply(m_Caster, target, false);
            }
        }
    }
}
