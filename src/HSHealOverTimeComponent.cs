/*
 * Puts a heal-over-time buff on the hero team, its strength tied to the caster's attack.
 * ParseSkillParameters reads interval, factor and count from parameters 3 to 5. SetTarget picks
 * the team object. CastSkill creates the buff through ApplyBuff and then fills in the power
 * values.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 设置治疗量组件--持续回复
    /// </summary>
    public class HSHealOverTimeComponent : HeroSkillCastComponent
    {
        // 触发间隔（回合数）
        protected float m_TriggerInterval;

        // 治疗倍数
        protected float m_Factor;

        // 触发次数
        protected int m_TriggerCount;

        public override void ParseSkillParameters()
        {
            if ( m_ParameterParser != null )
            {
                m_TriggerInterval = m_ParameterParser.GetFloat( 3 );    // 触发间隔时间（回合数）
                m_Factor = m_ParameterParser.GetFloat( 4 );             // 回复量比率
                m_TriggerCount = m_ParameterParser.GetInt( 5 );         // 触发次数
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
            // 不使用路径跟随
            if ( m_FsmIsPlayBezierPath != null )
                m_FsmIsPlayBezierPath.Value = false;

            return true;
        }

        public override void CastSkill( GameObject target )
        {
            if ( m_HeroComponent != null && target != null )
            {
                // The slots that timed buffs use for their duration and a count of 1 carry the
                // trigger interval and the trigger count here.
                HealOverTimeBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "HealOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType ) as HealOverTimeBuffComponent;

                // The as-cast yields null if Apply returns nothing or a different buff type, and
                // the buff then gets no power values.
                if ( buff != null )
                {
                    buff.Power = m_HeroComponent.PowerPoint;
                    buff.EquipmentPower = m_HeroComponent.EquipmentPower;
                    buff.PowerTimes = m_Factor;
                }
            }
            
        }
    }
}
