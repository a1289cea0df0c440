/*
 * Lowers a monster's healing for a time by putting a HealBuffComponent on the current target, with
 * parameter 3 as its multiplier and parameter 4 as its duration. The buff and setup match
 * HSHealUpComponent, except that the target is a monster and the effect follows a path.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 魔物回复率下降组件
    /// </summary>
    public class HSMonsterHealDownComponent : HeroSkillCastComponent
    {
        // 回复率比率
        protected float m_Factor;

        // 持续时间
        protected float m_AffectTime;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_Factor = m_ParameterParser.GetFloat( 3 );             // 回复率比率
                m_AffectTime = m_ParameterParser.GetFloat( 4 );         // 影响时间
            }
        }

        public override void SetTarget()
        {
            if ( HeroTeamComponent.Current != null )
            {
                this.m_Target = HeroTeamComponent.Current.GetCurrentTarget();
            }

            m_TargetTypeObject = TargetType.Monster;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();
            // 使用路径跟随
            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = true;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // The count is fixed at 1, and the multiplier is set only when Apply returns a
                // HealBuffComponent.
                HealBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "HealBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType ) as HealBuffComponent;

                if ( buff != null )
                {
                    buff.HealTimes = m_Factor;
                }
            }
        }
    }
}
