/*
 * Heals the hero team object with a power scaled by the team's total HP. SetTarget picks the
 * current hero team and SetEffectVariables turns on only the bezier path effect. CastSkill sends
 * m_Factor times TotalHP, with the caster monster's Critical value, to ApplyHeal.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治療英雄 (依照英雄最大 HP 作治療)
    /// </summary>
    public class MSHealHeroByHeroHPRatioComponent : MSHealSelfComponent
    {
        public MSHealHeroByHeroHPRatioComponent() : base()
        {
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            if (HeroTeamComponent.Current != null)
            {
                // When no current hero team exists, m_Target is left as it was, while the type
                // below still becomes HeroTeam.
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
                // Camera and screen effects stay off, as in the base heal; only the bezier path is
                // switched on.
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
            // The current hero team must also exist at cast time, because TotalHP is read from it
            // and not from target.
            if (m_MonsterComponent != null && target != null && HeroTeamComponent.Current != null)
            {
                ApplyHeal.ResetParameters();
                // Example: m_Factor 0.1 and TotalHP 5000 give Power 500.
                ApplyHeal.Power = m_Factor * HeroTeamComponent.Current.TotalHP;
                ApplyHeal.CriticalTimes = m_MonsterComponent.Critical;
                ApplyHeal.Apply(m_Caster, target, false);
            }
        }
    }
}
