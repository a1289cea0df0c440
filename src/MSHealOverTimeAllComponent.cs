/*
 * Applies the flat heal-over-time buff to all monsters by clearing the single target and setting
 * type Monsters. Parsing and casting are inherited unchanged.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 持續性對所有怪物回復 HP 的技能
    /// </summary>
    public class MSHealOverTimeAllComponent : MSHealOverTimeComponent
    {
        public MSHealOverTimeAllComponent() : base()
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
