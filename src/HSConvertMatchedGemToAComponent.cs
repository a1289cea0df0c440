/*
 * Hero skill that asks the gem pool to turn matched gems into the single type read from slot 3. It
 * targets the hero team, and its path flag follows the inverse of the ability flag.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSConvertMatchedGemToAComponent : HeroSkillCastComponent
    {
        protected int m_NewGemType;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_NewGemType = m_ParameterParser.GetInt(3);
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                m_Target = HeroTeamComponent.Current.gameObject;
            }
            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null)
            {
                // Left untouched when either FSM variable is absent.
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            // Only a gem pool is required; the target argument is not used.
            if (GemPoolComponent.Current != null)
            {
                GemPoolComponent.Current.ConvertMatchedGemToA(m_NewGemType);
            }
        }
    }
}
