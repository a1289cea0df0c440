/*
 * Raises a monster's power through a timed buff. The factor comes from parameter index 2 and the
 * duration from index 3. The target is the caster and all three effect flags are off. CastSkill
 * attaches a PowerBuffComponent and sets its PowerTimes to m_Factor. MSPowerUpAllComponent changes
 * only the targeting.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 提升怪物攻擊力
    /// </summary>
    public class MSPowerUpComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Multiplier from index 2 that becomes the buff's PowerTimes.
        /// </summary>
        protected float m_Factor;
        /// <summary>
        /// Duration from index 3, passed to ApplyBuff.Apply with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public MSPowerUpComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Factor = m_ParameterParser.GetFloat(2);
                m_AffectTime = m_ParameterParser.GetFloat(3);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            // The caster buffs itself; the all-monster subclass replaces this with type Monsters.
            m_Target = m_Caster;
            m_TargetTypeObject = TargetType.Monster;
        }

        /// <summary>
        /// 設定特效所使用的變數
        /// </summary>
        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if(m_FsmIsPlayCameraEffect != null)
            {
                m_FsmIsPlayCameraEffect.Value = false;
            }

            if(m_FsmIsPlayScreenEffect != null)
            {
                m_FsmIsPlayScreenEffect.Value = false;
            }

            if(m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = false;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            // Unlike the hero power-down skill, this checks m_Caster rather than
            // m_MonsterComponent before applying.
            if (m_Caster != null && target != null)
            {
                // If the returned component is not a PowerBuffComponent, the buff is still
                // attached but PowerTimes is not set here.
                PowerBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "PowerBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as PowerBuffComponent;
                if (buff != null)
                {
                    buff.PowerTimes = m_Factor;
                }
            }
        }
    }
}
