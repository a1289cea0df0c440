/*
 * Removes buffs from the hero team object. Parameter index 2 gives a count, SetTarget picks the
 * current hero team, and only the bezier path effect is on. CastSkill passes the count, with fixed
 * other arguments, to RemoveBuff.Apply.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 移除英雄角色的 Buff
    /// </summary>
    public class MSRemoveHeroBuffComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Int from index 2, passed to RemoveBuff.Apply as its count argument.
        /// </summary>
        protected int m_Count;

        public MSRemoveHeroBuffComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Count = m_ParameterParser.GetInt(2);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // With no current hero team, m_Target keeps its previous value.
                m_Target = HeroTeamComponent.Current.gameObject;
            }

            m_TargetTypeObject = TargetType.HeroTeam;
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
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            // Unlike most skills here, neither the caster nor the monster component is required;
            // only a non-null target.
            if (target != null)
            {
                RemoveBuff.Apply(target, string.Empty, false, m_Count, true);
            }
        }
    }
}
