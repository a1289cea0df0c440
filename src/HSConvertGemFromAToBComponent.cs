/*
 * Hero skill that asks the gem pool to convert gems of one type into another. It targets the hero
 * team and turns the path flag off. CastSkill ignores its target and acts only through
 * GemPoolComponent.Current.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HSConvertGemFromAToBComponent : HeroSkillCastComponent
    {
        protected int m_GemTypeA;

        protected int m_GemTypeB;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                // Slots 3 and 4 hold the source and destination gem types as ints.
                m_GemTypeA = m_ParameterParser.GetInt(3);
                m_GemTypeB = m_ParameterParser.GetInt(4);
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

            if (m_FsmIsPlayBezierPath != null)
            {
                // The path flag is forced off whenever the FSM variable exists.
                m_FsmIsPlayBezierPath.Value = false;
            }

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            // Unlike the damage and buff skills, it checks neither m_HeroComponent nor the target;
            // only a gem pool is needed.
            if (GemPoolComponent.Current != null)
            {
                GemPoolComponent.Current.ConvertAToB(m_GemTypeA, m_GemTypeB);
            }
        }
    }
}
