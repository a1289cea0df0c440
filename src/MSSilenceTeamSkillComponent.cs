/*
 * Puts a SilenceTeamSkillBuffComponent on the hero team object for a duration read from parameter
 * index 2. SetTarget picks the current hero team with type HeroTeam and only the bezier path
 * effect is on.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 使隊伍內所有英雄角色沉默技能
    /// </summary>
    public class MSSilenceTeamSkillComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Duration from index 2, passed to ApplyBuff.Apply with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public MSSilenceTeamSkillComponent() : base()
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
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // With no current hero team, m_Target keeps its earlier value.
                m_Target = HeroTeamComponent.Current.gameObject;
            }

            m_TargetTypeObject = TargetType.HeroTeam;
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
                m_FsmIsPlayBezierPath.Value = true;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (target != null)
            {
                // This class does not override Cast, so no per-hero loop like MSSilenceComponent's
                // runs; the buff goes to the one target passed in.
                ApplyBuff.Apply(m_Caster, target, "SilenceTeamSkillBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType);
            }
        }
    }
}
