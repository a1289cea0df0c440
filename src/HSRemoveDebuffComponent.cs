/*
 * Removes debuffs from the hero team, passing the count read from parameter 3 to RemoveBuff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 解除负面状态
    /// </summary>
    public class HSRemoveDebuffComponent : HeroSkillCastComponent
    {
        // 解除负面状态数
        protected int m_Count;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Count = m_ParameterParser.GetInt( 3 );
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

            // Path-following is on unconditionally, unlike the other team-targeted skills in these
            // files.
            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = true;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( target != null )
            {
                // No buff name is passed here, unlike the silence skills, which name
                // SilenceBuffComponent. The number passed comes from m_Count.
                RemoveBuff.Apply( target, string.Empty, false, m_Count );
            }
        }
    }
}
