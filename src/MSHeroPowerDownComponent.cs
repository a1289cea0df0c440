/*
 * Puts a power buff on the hero team object. The factor comes from parameter index 2 and the
 * duration from index 3. SetTarget picks the current hero team and SetEffectVariables turns on
 * only the bezier path. CastSkill attaches a PowerBuffComponent and writes m_Factor into
 * PowerTimes. The damage-up and heal-down skills reuse everything here except CastSkill, swapping
 * in their own buff type and field.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 減少英雄攻擊力
    /// </summary>
    public class MSHeroPowerDownComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Multiplier from index 2, written to the buff's PowerTimes here or to DamageTimes or
        /// HealTimes in subclasses.
        /// </summary>
        protected float m_Factor;
        /// <summary>
        /// Buff duration from index 3, passed to ApplyBuff.Apply with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public MSHeroPowerDownComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Factor = m_ParameterParser.GetFloat(2);
                m_AffectTime = m_ParameterParser.GetFloat(3);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // Without a current hero team, m_Target keeps its earlier value while the type
                // still becomes HeroTeam.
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
                // The only effect switched on for this skill is the bezier path.
                m_FsmIsPlayBezierPath.Value = true;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                // Checks m_MonsterComponent though nothing on it is read here; the buff is found
                // by its type name.
                PowerBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "PowerBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as PowerBuffComponent;
                if (buff != null)
                {
                    buff.PowerTimes = m_Factor;
                }
            }
        }
    }
}
