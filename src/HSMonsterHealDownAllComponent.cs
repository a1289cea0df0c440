/*
 * Group version of the heal-down skill: no single target, Monsters target type, everything else
 * inherited.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 魔物回复率下降-群体组件
    /// </summary>
    public class HSMonsterHealDownAllComponent : HSMonsterHealDownComponent
    {
        public override void SetTarget()
        {
            m_Target = null;
            m_TargetTypeObject = TargetType.Monsters;
        }
    }
}
