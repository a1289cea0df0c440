/*
 * Interrupts the current monster target by flipping a flag in its PlayMaker state machine. No
 * parameters are read, and path-following mirrors the effect's ability flag.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 打断组件
    /// </summary>
    public class HSInterruptComponent : HeroSkillCastComponent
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

            // Path-following is on exactly when the effect's ability flag is on, the reverse of
            // HSPowerUpComponent.
            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                m_FsmIsPlayBezierPath.Value = m_FsmIsAbility.Value;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( target != null )
            {
                PlayMakerFSM[] fsms = target.GetComponents<PlayMakerFSM>();

                if ( fsms != null )
                {
                    for ( int i = 0; i < fsms.Length; i++ )
                    {
                        // Only the first FSM named "Monster" is used. The loop stops there even if
                        // that FSM lacks an IsInterrupted bool, and a target without such an FSM
                        // is left unchanged.
                        if ( fsms[i].FsmName == "Monster" )
                        {
                            HutongGames.PlayMaker.FsmBool boolInterrupted = fsms[i].FsmVariables.GetFsmBool( "IsInterrupted" );
                            if ( boolInterrupted != null )
                            {
                                boolInterrupted.Value = true;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
