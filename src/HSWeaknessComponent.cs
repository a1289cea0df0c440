/*
 * Puts a timed DamageBuffComponent on the team's current monster target. Parameter 3 becomes the
 * buff's DamageTimes and parameter 4 its duration, and the effect follows a path.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 设置减伤组件
    /// </summary>
    public class HSWeaknessComponent : HeroSkillCastComponent
    {
        // 伤害减少倍率
        protected float m_Factor;
        
        // 持续时间
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );
                m_AffectTime = m_ParameterParser.GetFloat( 4 );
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
                // The count is fixed at 1, and DamageTimes is set only when Apply returns a
                // DamageBuffComponent. The group subclass changes only the target, so it uses this
                // same buff.
                DamageBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "DamageBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType ) as DamageBuffComponent;

                if( buff != null )
                { 
                    buff.DamageTimes = m_Factor;
                }
            }
        }
    }
}
