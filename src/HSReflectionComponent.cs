/*
 * Gives the hero team a timed damage-reflection buff. ParseSkillParameters reads from parameters 3
 * to 6 the duration, the reflect rate, a cap on reflected damage and whether reflection hits all
 * monsters. CastSkill creates one ReflectionBuffComponent and copies those values onto it,
 * together with the caster's weapon effect name.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 伤害反射组件
    /// </summary>
    public class HSReflectionComponent : HeroSkillCastComponent
    {
        // 持续时间
        protected float m_AffectTime;

        // 反射伤害量比率
        protected float m_Factor;

        // 最大反射上限
        protected float m_MaxDamage;

        // 反射朝向敌方全体
        protected bool m_IsReflectToAllMonsters = false;

        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_AffectTime = m_ParameterParser.GetFloat(3);           // 持续时间
                m_Factor = m_ParameterParser.GetFloat(4);               // 倍率
                m_MaxDamage = m_ParameterParser.GetFloat(5);            // 最大反射上限
                m_IsReflectToAllMonsters = m_ParameterParser.GetBool( 6 );  // 反射朝向敌方全体
            }
        }

        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                this.m_Target = HeroTeamComponent.Current.gameObject;
            }

            m_TargetTypeObject = TargetType.HeroTeam;
        }

        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            // Path-following is on only when the effect's ability flag is off.
            if ( m_FsmIsPlayBezierPath != null && m_FsmIsAbility != null )
                // 不使用路径跟随
                m_FsmIsPlayBezierPath.Value = !m_FsmIsAbility.Value;

            return true;
        }

        public override void CastSkill(GameObject target)
        {
            if (m_HeroComponent != null && target != null)
            {
                // The count is fixed at 1, and every setting below depends on Apply returning a
                // ReflectionBuffComponent.
                ReflectionBuffComponent buff = ApplyBuff.Apply(m_Caster, target, "ReflectionBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType) as ReflectionBuffComponent;

                if (buff != null)
                {
                    buff.ReflectRate = m_Factor;
                    buff.MaxDamage = m_MaxDamage;
                    buff.IsReflectToAllMonsters = m_IsReflectToAllMonsters;

                    // The weapon effect name is copied only when the caster has a HeroComponent
                    // with hero info. Otherwise the buff keeps whatever name it already had.
                    if (m_Caster != null)
                    {
                        HeroComponent casterHero = m_Caster.GetComponent<HeroComponent>();
                        if (casterHero != null && casterHero.GetHeroInfo() != null)
                        { 
                            buff.HeroWeaponEffectName = casterHero.GetHeroInfo().WeaponEffectName;
                        }
                    }
                }
            }
        }
    }
}
