/*
 * Lifts silence from the caster's two neighbours in the team rather than from the skill's target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 解除邻接队友的沉默
    /// </summary>
    public class HSRemoveAdjacentSilenceComponent : HeroSkillCastComponent
    {
        public override void ParseSkillParameters()
        {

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

            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                // 不使用路径跟随
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;

            return true;
        }

        /// <summary>
        /// Cast is overridden so that one cast reaches both neighbours. The members at offsets -1
        /// and +1 from the caster's SlotIndex each go through CastSkill, and the m_Target set by
        /// SetTarget is not used here. Nothing happens without a hero or a current team.
        /// </summary>
        public override void Cast()
        {
            if ( m_HeroComponent != null && HeroTeamComponent.Current != null )
            {
                GameObject preTarget = HeroTeamComponent.Current.GetAdjacencyMember( m_HeroComponent.SlotIndex, -1 );
                CastSkill( preTarget );

                GameObject nextTarget = HeroTeamComponent.Current.GetAdjacencyMember( m_HeroComponent.SlotIndex, 1 );
                CastSkill( nextTarget );
            }
        }

        public override void CastSkill( GameObject target )
        {
            // A null neighbour is skipped, so the other side is still handled.
            if ( target != null )
            {
                RemoveBuff.Apply( target, "SilenceBuffComponent" );
            }
        }
    }
}
