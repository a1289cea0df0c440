/*
 * Puts a self-detonation buff on the caster. It reads a flat explosion damage from parameter index
 * 2, targets the caster and turns on all three effect flags. On cast it attaches a
 * SelfDetonationBuffComponent and fills in the explosion interval, the damage and the caster
 * monster's Critical value. MSSelfDetonationRatioComponent keeps this flow but computes the damage
 * from current HP.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 定時自爆
    /// </summary>
    public class MSSelfDetonationComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Flat damage from index 2; the ratio subclass never sets it.
        /// </summary>
        protected float m_Damage;

        /// <summary>
        /// Fixed at 1.5 and not read from parameters. It is used both as the time argument to
        /// ApplyBuff.Apply and as ExplosionInterval, and the ratio subclass shares it.
        /// </summary>
        protected readonly float m_Interval = 1.5f;

        public MSSelfDetonationComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Damage = m_ParameterParser.GetFloat(2);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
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
                // Unlike the other skills here, all three effect flags are switched on.
                m_FsmIsPlayCameraEffect.Value = true;
            }

            if(m_FsmIsPlayScreenEffect != null)
            {
                m_FsmIsPlayScreenEffect.Value = true;
            }

            if(m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = true;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (m_MonsterComponent != null && target != null)
            {
                // Requires m_MonsterComponent because its Critical value is copied onto the buff.
                SelfDetonationBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "SelfDetonationBuffComponent", m_Interval, 1, m_SkillPrefabName, false, m_SkillType) as SelfDetonationBuffComponent;
                if (buff != null)
                {
                    buff.ExplosionInterval = m_Interval;
                    buff.ExplosionDamage = m_Damage;
                    buff.CriticalTimes = m_MonsterComponent.Critical;
                }
            }
        }
    }
}
