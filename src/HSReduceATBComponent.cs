/*
 * Pushes back a monster's ATB gauge. Parameter 3 is subtracted from the ratio in the target's
 * ATBPropertyComponent, the target is the team's current monster, and the effect follows a path.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// ATB 条降低组件
    /// </summary>
    public class HSReduceATBComponent : HeroSkillCastComponent
    {
        // 降低倍率
        protected float m_Factor;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );             // 降低倍率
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
            if ( target != null )
            {
                ATBPropertyComponent atbComp = target.GetComponent<ATBPropertyComponent>();
                if ( atbComp != null )
                {
                    // For example, a ratio of 0.8 and a factor of 0.3 set the ratio to 0.5. Any
                    // handling of results below zero is left to SetRatio, and targets without the
                    // component are skipped.
                    atbComp.SetRatio( atbComp.Ratio - m_Factor );
                }
            }
        }
    }
}
