/*
 * Lowers a monster's attack for a time. Parameter 3 is the power multiplier and parameter 4 the
 * duration, the target is the team's current monster, and CastSkill applies one PowerBuffComponent
 * carrying the multiplier. HSPowerUpComponent uses the same buff on the hero team.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 魔物攻击力下降组件
    /// </summary>
    public class HSMonsterPowerDownComponent : HeroSkillCastComponent
    {
        // 攻击力减少倍率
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
                this.m_Target = HeroTeamComponent.Current.GetCurrentTarget();
            }

            m_TargetTypeObject = TargetType.Monster;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();
            // 使用路径跟随
            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = true;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // The count is fixed at 1, and PowerTimes is set only when Apply returns a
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
