/*
 * Damages the hero team itself by a share of its total HP. Parameter 3 is the share, and the
 * effect skips path-following.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 对自己释放伤害-全队生命值百分比组件
    /// </summary>
    public class HSSelfDamageByHPRatioComponent : HeroSkillCastComponent
    {
        // 伤害量比例系数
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
            // A hero component is required even though only the team's HP feeds the damage.
            if ( target != null && HeroTeamComponent.Current != null && m_HeroComponent != null )
            {
                // For example, a TotalHP of 3000 and a factor of 0.1 give a power of 300. Power is
                // the only value set after the reset, with the caster as the source and the team
                // as the target.
                ApplyDamage.ResetParameters();
                ApplyDamage.Power = HeroTeamComponent.Current.TotalHP * m_Factor;
                ApplyDamage.Apply( m_Caster, target, 0, true );
            }
        }
    }
}
