/*
 * Strips a buff from the team's current monster target. No parameters are read, and the effect
 * follows a path.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 解除怪物 Buff
    /// </summary>
    public class HSRemoveMonsterBuffComponent : HeroSkillCastComponent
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
            if ( target != null )
            {
                // This is the same call as in HSRemoveDebuffComponent, but with a fixed count of 1
                // and an extra true flag.
                RemoveBuff.Apply( target, string.Empty, false, 1, true );
            }
        }
    }
}
