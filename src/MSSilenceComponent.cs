/*
 * Silences a number of random heroes. Parameter index 2 gives an int and index 3 a duration, and
 * SetTarget sets the hero team object with type HeroSlots. Cast asks the hero team for that many
 * random heroes and calls CastSkill on each, and CastSkill attaches a SilenceBuffComponent. The
 * class-type and gem-type subclasses keep CastSkill and parsing, but choose heroes in their own
 * Cast.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 施加英雄角色沉默技能
    /// </summary>
    public class MSSilenceComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Int from index 2. Here it is the number of random heroes; in the subclasses it is a
        /// class type value or a gem type value.
        /// </summary>
        protected int m_Factor;
        /// <summary>
        /// Duration from index 3, passed to ApplyBuff.Apply with a count of 1.
        /// </summary>
        protected float m_AffectTime;

        public MSSilenceComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Factor = m_ParameterParser.GetInt(2);
                m_AffectTime = m_ParameterParser.GetFloat(3);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                m_Target = HeroTeamComponent.Current.gameObject;
            }

            // m_Target becomes the hero team object, but Cast chooses its own heroes and does not
            // read m_Target.
            m_TargetTypeObject = TargetType.HeroSlots;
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
                m_FsmIsPlayBezierPath.Value = true;
            }

            return false;
        }

        /// <summary>
        /// 施放技能
        /// </summary>
        public override void Cast()
        {
            if (HeroTeamComponent.Current != null)
            {
                // m_Factor is the requested count; a null list silences no one.
                List<GameObject> heroList = HeroTeamComponent.Current.GetRandomHeroes(m_Factor);
                if (heroList != null)
                {
                    for (int i = 0; i < heroList.Count; i++)
                    {
                        CastSkill(heroList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            if (target != null)
            {
                // Only a non-null target is checked, so the caster and the monster component are
                // not required.
                ApplyBuff.Apply(m_Caster, target, "SilenceBuffComponent", m_AffectTime, 1, m_SkillPrefabName, false, m_SkillType);
            }
        }
    }
}
