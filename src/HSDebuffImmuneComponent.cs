/*
 * Hero skill that applies a DebuffImmuneBuffComponent to the hero team for the time in slot 3,
 * with the path flag off. The buff needs no extra fields, so the value ApplyBuff.Apply returns is
 * discarded.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSDebuffImmuneComponent : HeroSkillCastComponent
    {
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_AffectTime = m_ParameterParser.GetFloat(3);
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

            if (m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = false;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null
                && target != null)
            {
                // Uses a count of 1, the same pattern as the other timed buffs.
                ApplyBuff.Apply(m_Caster
                    , target
                    , "DebuffImmuneBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName
                    , false, m_SkillType);
            }
        }
    }
}
