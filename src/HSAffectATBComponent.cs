/*
 * Hero skill that puts an ATBTimeBuffComponent on a monster and sets its ATBRate.
 * ParseSkillParameters fills a factor and a time, SetTarget takes the hero team's current target,
 * and CastSkill applies the buff and then writes the factor into it. The parameters therefore have
 * to be parsed before the skill is cast.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSAffectATBComponent : HeroSkillCastComponent
    {
        /// <summary>
        /// Parameter slot 3, assigned to ATBRate on the buff once it has been applied.
        /// </summary>
        protected float m_Factor;

        /// <summary>
        /// Parameter slot 4, passed to ApplyBuff.Apply as the buff's time argument.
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
            // With no current hero team, m_Target keeps whatever value it held before.
            if (HeroTeamComponent.Current != null)
            {
                m_Target = HeroTeamComponent.Current.GetCurrentTarget();
            }
            m_TargetTypeObject = TargetType.Monster;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = true;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                // The count is fixed at 1. If the returned buff is not an ATBTimeBuffComponent,
                // the as-cast gives null and the rate is left unset.
                ATBTimeBuffComponent atbTimeBuffComponent = ApplyBuff.Apply(m_Caster
                    , target
                    , "ATBTimeBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName
                    , false, m_SkillType) as ATBTimeBuffComponent;

                if (atbTimeBuffComponent != null)
                {
                    atbTimeBuffComponent.ATBRate = m_Factor;
                }
            }
        }
    }
}
