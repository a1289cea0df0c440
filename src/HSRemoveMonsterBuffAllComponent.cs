/*
 * Group version of monster buff removal: no single target, Monsters target type, everything else
 * inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 解除怪物 Buff-群体组件 
    /// </summary>
    public class HSRemoveMonsterBuffAllComponent : HSRemoveMonsterBuffComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
