/*
 * Hero skill that marks the hero team's current monster target with a
 * HealCasterWhenBeenAttackedBuffComponent. Slot 3 gives the buff time, and slot 4 gives the ratio
 * written into the buff's TotalHPRatio. CastSkill applies the buff first and sets that ratio
 * afterwards.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSBloodthirstComponent : HeroSkillCastComponent
    {
        protected float m_AffectTime;

        protected float m_HPRatio;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                // Time argument for ApplyBuff.Apply, used with a count of 1.
                m_AffectTime = m_ParameterParser.GetFloat(3);

                // Written into TotalHPRatio once the buff has been returned.
                m_HPRatio = m_ParameterParser.GetFloat(4);
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // With no current team, m_Target keeps its earlier value.
                m_Target = HeroTeamComponent.Current.GetCurrentTarget();
            }
            m_TargetTypeObject = TargetType.Monster;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if (m_FsmIsPlayBezierPath != null)
            {
                // The path flag is turned on whenever the FSM variable exists.
                m_FsmIsPlayBezierPath.Value = true;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                HealCasterWhenBeenAttackedBuffComponent healCasterWhenBeenAttackedBuffComponent = ApplyBuff.Apply(m_Caster
                    , target
                    , "HealCasterWhenBeenAttackedBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName
                    , false, m_SkillType) as HealCasterWhenBeenAttackedBuffComponent;

                // If the as-cast fails, TotalHPRatio is not set.
                if (healCasterWhenBeenAttackedBuffComponent != null)
                {
                    healCasterWhenBeenAttackedBuffComponent.TotalHPRatio = m_HPRatio;
                }
            }
        }
    }
}
