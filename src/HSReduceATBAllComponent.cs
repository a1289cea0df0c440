/*
 * Group version of the ATB reduction: no single target, Monsters target type, everything else
 * inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// ATB 条降低-群体组件
    /// </summary>
    public class HSReduceATBAllComponent : HSReduceATBComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
