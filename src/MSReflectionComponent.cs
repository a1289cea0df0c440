using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 反射敵方 HP 持續性治療
    /// </summary>
    public class MSReflectionComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// m_ReflectionRate is parsed from index 2 and set as the buff's reflect rate.
        /// </summary>
        protected float m_ReflectionRate;
        protected float m_AffectTime;

        public MSReflectionComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_ReflectionRate = m_ParameterParser.GetFloat(2);
                // Index 3 is the duration given to the reflection buff.
                m_AffectTime = m_ParameterParser.GetFloat(3);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            // The reflection buff is placed on the caster itself.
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
            if (m_Caster != null && m_MonsterComponent != null && target != null)
            {
                // The buff component is picked by its type name; the rate goes onto the buff it
                // returns.
                ReflectionBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "ReflectionBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as ReflectionBuffComponent;
                if (buff != null)
                {
                    buff.ReflectRate = m_ReflectionRate;
                }
            }
        }
    }
}
