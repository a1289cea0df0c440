/*
 * Gives the hero team a heal-over-time buff whose strength scales with how many gems of one type
 * are currently in cooldown. ParseSkillParameters fills the interval, the trigger count, the gem
 * type and a seven-entry multiplier table. SetTarget points at the hero team. CastSkill counts the
 * cooling gems, picks the matching multiplier and hands it to the buff together with the hero's
 * power.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 宝石控制持续回复组件
    /// 根据指定类型处于冷却中的宝石个数，决定每回合回复量的倍率
    /// </summary>
    public class HSGemControlHealOverTimeComponent : HeroSkillCastComponent
    {
        // 触发间隔（回合数）
        protected float m_TriggerInterval;

        // 触发次数
        protected int m_TriggerCount;

        // 不同宝石个数对应的回复倍率
        protected float[] m_HealTimes = new float[m_HealTimesCount];

        // 宝石类型
        protected int m_GemType;

        /// <summary>
        /// Size of the multiplier table, so the cooldown counts that select an entry are 0 through
        /// 6.
        /// </summary>
        private static readonly int m_HealTimesCount = 7;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_TriggerInterval = m_ParameterParser.GetFloat( 3 );    // 触发间隔时间（回合数）
                // Parameter 4 is the multiplier for zero cooling gems. Entries 1 to 6 come from
                // parameters 7 to 12, because parameters 5 and 6 hold the trigger count and the
                // gem type.
                m_HealTimes[0] = m_ParameterParser.GetFloat( 4 );
                m_TriggerCount = m_ParameterParser.GetInt( 5 );         // 触发次数
                m_GemType = m_ParameterParser.GetInt( 6 );
                m_HealTimes[1] = m_ParameterParser.GetFloat( 7 );
                m_HealTimes[2] = m_ParameterParser.GetFloat( 8 );
                m_HealTimes[3] = m_ParameterParser.GetFloat( 9 );
                m_HealTimes[4] = m_ParameterParser.GetFloat( 10 );
                m_HealTimes[5] = m_ParameterParser.GetFloat( 11 );
                m_HealTimes[6] = m_ParameterParser.GetFloat( 12 );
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
            if ( GemPoolComponent.Current != null && m_HeroComponent != null && target != null )
            {
                float healTimes = 1.0f;     // 回复量的倍率，尝试获取不同宝石个数对应的倍率

                // 由宝石类型索引对应的要素个数（0-6），尝试索引倍率。
                int count = GemPoolComponent.Current.GetInCDGemCountByType( (GemComponent.GemType)m_GemType );
                // Worked example: with three gems of m_GemType in cooldown, count is 3 and the
                // multiplier is m_HealTimes[3], read from parameter 9. A count outside 0 to 6
                // keeps the default of 1.0.
                if ( count >= 0 && count < m_HealTimesCount )
                {
                    healTimes = m_HealTimes[count];     // 如果成功取倍率，将取得的倍率赋值之
                }

                // The interval and the trigger count fill the slots that timed buffs use for their
                // duration and a fixed count of 1.
                HealOverTimeBuffComponent buff = ApplyBuff.Apply( m_Caster, target, "HealOverTimeBuffComponent", m_TriggerInterval, m_TriggerCount, m_SkillPrefabName, false, m_SkillType ) as HealOverTimeBuffComponent;

                if ( buff != null )
                {
                    buff.Power = m_HeroComponent.PowerPoint;
                    buff.EquipmentPower = m_HeroComponent.EquipmentPower;
                    // PowerTimes is the only value that differs from HSHealOverTimeComponent,
                    // which sets a fixed factor here instead of a gem-based multiplier.
                    buff.PowerTimes = healTimes;
                }
            }
            
        }
    }
}
