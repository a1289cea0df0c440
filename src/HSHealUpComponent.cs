/*
 * Raises the healing the hero team receives for a limited time. Parameter 3 is the heal multiplier
 * and parameter 4 the duration, and CastSkill applies a single HealBuffComponent carrying that
 * multiplier. HSMonsterHealDownComponent uses the same buff type on a monster.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治疗提升组件（提升治疗治疗效果）
    /// </summary>
    public class HSHealUpComponent : HeroSkillCastComponent
    {
        // 治疗增加倍率
        protected float m_Factor;

        // 持续时间
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );             // 倍率
                m_AffectTime = m_ParameterParser.GetFloat( 4 );         // 影响时间
            }
        }

        public override void SetTarget()
        {
            if ( HeroTeamComponent.Current != null )
            {
                this.m_Target = HeroTeamComponent.Current.gameObject;
            }

            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();
            // 不使用路径跟随
            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = false;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // The duration goes in m_AffectTime and the count is fixed at 1. HealTimes is set
                // only when Apply returns a HealBuffComponent, and the target being the team is
                // why the effect runs without path-following.
                HealBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "HealBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType ) as HealBuffComponent;

                if ( buff != null )
                {
                    buff.HealTimes = m_Factor;
                }
            }
        }
    }
}
