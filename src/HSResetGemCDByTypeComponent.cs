/*
 * Resets the cooldown of gems of one type. Parameter 3 picks the type, and CastSkill asks the
 * current gem pool to reset it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根据颜色重置宝石 CD 组件--回复（解除 CD 回合数）
    /// </summary>
    public class HSResetGemCDByTypeComponent : HeroSkillCastComponent
    {
        // 宝石颜色
        protected int m_GemType;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_GemType = m_ParameterParser.GetInt( 3 );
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

            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                // 不使用路径跟随
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            // The target is not used, because the effect acts on GemPoolComponent.Current, so it
            // does nothing when no gem pool exists. The type is passed as an int, while
            // HSGemControlHealOverTimeComponent casts its value to GemComponent.GemType.
            if ( GemPoolComponent.Current != null )
            {
                GemPoolComponent.Current.ResetGemCDByType( m_GemType );
            }
        }
    }
}
