/*
 * Lifts silence from the team as a whole. SetTarget uses the HeroSlots target type, and each
 * target that CastSkill receives has its SilenceBuffComponent removed.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 沉默解除组件-群体
    /// </summary>
    public class HSRemoveSilenceAllComponent : HeroSkillCastComponent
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

            m_TargetTypeObject = TargetType.HeroSlots;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            // Path-following is on only when the effect's ability flag is off.
            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                // 不使用路径跟随
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            // Null targets are skipped.
            if ( target != null )
            {
                RemoveBuff.Apply( target, "SilenceBuffComponent" );
            }
        }
    }
}
