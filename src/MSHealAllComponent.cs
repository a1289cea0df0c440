/*
 * Keeps the heal-self parameters and CastSkill, but clears the single target and marks the target
 * type as all monsters.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 治療全部怪物
    /// </summary>
    public class MSHealAllComponent : MSHealSelfComponent 
    {
        public MSHealAllComponent() : base()
        {
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
