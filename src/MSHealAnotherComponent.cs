/*
 * Heals one monster chosen by the current monster team as the lowest-HP monster other than the
 * caster, using the flat heal from MSHealSelfComponent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治療最少 HP 的怪物
    /// </summary>
    public class MSHealAnotherComponent : MSHealSelfComponent
    {
        public MSHealAnotherComponent() : base()
        {
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            // 設定目標
            if (MonsterTeamComponent.Current != null)
            {
                // With no current monster team, m_Target keeps its earlier value, but the type is
                // still set to Monster.
                m_Target = MonsterTeamComponent.Current.GetAnotherLowestHPMonster(m_Caster);
            }

            m_TargetTypeObject = TargetType.Monster;
        }
    }
}
