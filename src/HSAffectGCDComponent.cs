/*
 * Hero skill that applies a HeroGCDBuffComponent to the hero team and sets its GCDTimes. The
 * parameters are parsed into a factor and a time, and SetTarget picks the hero team object.
 * CastSkill applies the buff first and only then writes the factor into it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAffectGCDComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Parameter slot 3, assigned to GCDTimes on the applied buff.
        /// </summary>
        protected float m_Factor;

        /// <summary>
        /// Parameter slot 4, the time argument of ApplyBuff.Apply.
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
                // The skill lands on the team itself; with no current team, m_Target is left
                // unchanged.
                m_Target = HeroTeamComponent.Current.gameObject;
            }
            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null)
            {
                // The path flag is the inverse of the ability flag. It is left alone if either FSM
                // variable is missing.
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                // The as-cast yields null for any other buff type, and in that case GCDTimes is
                // not set.
                HeroGCDBuffComponent heroGCDBuffComponent = ApplyBuff.Apply(m_Caster
                    , target
                    , "HeroGCDBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName
                    , false, m_SkillType) as HeroGCDBuffComponent;

                if (heroGCDBuffComponent != null)
                {
                    heroGCDBuffComponent.GCDTimes = m_Factor;
                }
            }
        }
    }
}
