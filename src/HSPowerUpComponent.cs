/*
 * Raises the hero team's attack for a time through a PowerBuffComponent, the same buff that
 * HSMonsterPowerDownComponent puts on monsters. Parameter 3 is the multiplier and parameter 4 the
 * duration.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 英雄技能攻击力提升组件
    /// </summary>
    public class HSPowerUpComponent : HeroSkillCastComponent
    {
        // 攻击力提升倍率
        protected float m_Factor;

        // 持续时间
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );             // 加算率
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

            // Path-following is on only when the effect's ability flag is off. If either FSM
            // variable is missing, the base setup stands.
            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                // 不使用路径跟随
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // The count is fixed at 1, and no multiplier is set unless Apply returns a
                // PowerBuffComponent.
                PowerBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "PowerBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType ) as PowerBuffComponent;

                if ( buff != null )
                {
                    buff.PowerTimes = m_Factor;
                }
            }
        }
    }
}
