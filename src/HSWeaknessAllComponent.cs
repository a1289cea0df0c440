/*
 * Group version of the weakness skill: no single target, Monsters target type, everything else
 * inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 设置减伤组件--群体
    /// </summary>
    public class HSWeaknessAllComponent : HSWeaknessComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
