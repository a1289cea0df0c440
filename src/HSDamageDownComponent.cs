/*
 * Hero skill that applies a DamageBuffComponent to the hero team and writes a factor into its
 * DamageTimes. Slot 3 holds that factor and slot 4 the buff time, and the path flag is turned off.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSDamageDownComponent : HeroSkillCastComponent
    {
        protected float m_Factor;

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
                // Targets the team object; m_Target stays as it was if there is no current team.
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
            // A hero component and a target are required even though the buff lands on the team.
            if (m_HeroComponent != null
                && target != null)
            {
                DamageBuffComponent damageBuffComponent = ApplyBuff.Apply(m_Caster
                    , target
                    , "DamageBuffComponent"
                    , m_AffectTime
                    , 1
                    , m_SkillPrefabName, false, m_SkillType) as DamageBuffComponent;

                // A failed as-cast leaves DamageTimes unset by this skill.
                if (damageBuffComponent != null)
                {
                    damageBuffComponent.DamageTimes = m_Factor;
                }
            }
        }
    }
}
