/*
 * Applies a ShadowBuffComponent to a target chosen through hero slots. The duration comes from
 * parameter index 2, SetTarget sets the hero team object with type HeroSlots, and only the bezier
 * path effect is on. CastSkill attaches the buff by name and sets no values on it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 影武者技能 (置換怪)
    /// </summary>
    public class MSShadowComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Duration from index 2, passed to ApplyBuff.Apply with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public MSShadowComponent() : base()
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
                // With no current hero team, m_Target keeps its previous value while the type
                // still becomes HeroSlots.
                m_Target = HeroTeamComponent.Current.gameObject;
            }

            m_TargetTypeObject = TargetType.HeroSlots;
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
                // The returned buff is discarded; only m_AffectTime and the count of 1 configure
                // it.
                ApplyBuff.Apply(m_Caster, target, "ShadowBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType);
            }
        }
    }
}
