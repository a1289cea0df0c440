/*
 * Group version of the power-down skill: no single target, Monsters target type, everything else
 * inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 魔物攻击力下降-群体组件
    /// </summary>
    public class HSMonsterPowerDownAllComponent : HSMonsterPowerDownComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
