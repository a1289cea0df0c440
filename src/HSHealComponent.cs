/*
 * Instant heal based on the caster's attack: parameter 3 becomes a multiplier on the hero's power
 * point, the target is the hero team, and the effect skips path-following. Subclasses keep the
 * parsing, targeting and effect setup and replace only CastSkill.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治疗-英雄攻击力百分比组件
    /// </summary>
    public class HSHealComponent : HeroSkillCastComponent
    {
        // 治疗量比例系数
        protected float m_Factor;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );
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
                // ApplyHeal is filled fresh on each cast. It is reset, then given power,
                // multiplier, equipment power and critical rate, and Apply runs last so that it
                // sees all of these values.
                ApplyHeal.ResetParameters();
                ApplyHeal.Power = m_HeroComponent.PowerPoint;
                ApplyHeal.PowerTimes = m_Factor;
                ApplyHeal.EquipmentPower = m_HeroComponent.EquipmentPower;
                ApplyHeal.CriticalTimes = m_HeroComponent.Critical;
                ApplyHeal.Apply( m_Caster, target );
            }
        }
    }
}
