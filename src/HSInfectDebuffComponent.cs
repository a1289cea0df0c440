/*
 * Infects the monster the team is currently targeting. No parameters are read, the effect travels
 * along a path, and CastSkill hands the target to InfectBuff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 感染减益组件
    /// </summary>
    public class HSInfectDebuffComponent : HeroSkillCastComponent
    {
        public override void ParseSkillParameters()
        {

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

            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = true;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // Unlike the ApplyBuff-based skills, this call passes no caster, duration or skill
                // data, only the target and a false flag.
                InfectBuff.Apply( target, false );
            }
        }
    }
}
