/*
 * Hero skill that applies a GemCDBuffComponent to the hero team and writes a factor into its
 * GemCDTimes. Slot 3 is the factor and slot 4 the buff time, and SetTarget chooses the team
 * object. CastSkill applies the buff before setting the factor, so the factor only reaches a buff
 * that was actually returned.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAffectGemCDComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Parameter slot 3, assigned to GemCDTimes after the buff is applied.
        /// </summary>
        protected float m_Factor;

        /// <summary>
        /// Parameter slot 4, passed as the time argument with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Factor = m_ParameterParser.GetFloat(3);
                m_AffectTime = m_ParameterParser.GetFloat(4);
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // With no current team, m_Target keeps its earlier value.
                m_Target = HeroTeamComponent.Current.gameObject;
            }
            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null)
            {
                // The path flag is set opposite to the ability flag, and only when both FSM
                // variables exist.
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                GemCDBuffComponent gemCDBuffComponent = ApplyBuff.Apply(m_Caster
                    , target
                    , "GemCDBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName
                    , false, m_SkillType) as GemCDBuffComponent;

                // If the as-cast yields null, GemCDTimes is not set by this skill.
                if (gemCDBuffComponent != null)
                {
                    gemCDBuffComponent.GemCDTimes = m_Factor;
                }
            }
        }
    }
}
