/*
 * Raises the power of all monsters by keeping MSPowerUpComponent's parameters and cast, while
 * clearing the single target and setting type Monsters.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 全體怪物提升攻擊力
    /// </summary>
    public class MSPowerUpAllComponent : MSPowerUpComponent
    {
        public MSPowerUpAllComponent() : base()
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
