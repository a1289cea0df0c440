/*
 * Revives a monster by calling ReActivate on its MonsterComponent. OnEnter forwards the Target
 * variable to the static Apply, which ignores null objects and objects without that component,
 * then the action finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Resurrect monster
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Resurrect monster")]
    public class ResurrectMonster: FsmStateAction
    {
        public FsmGameObject Target;

        public ResurrectMonster()
        {
            
        }

        public override void Reset()
        {
            
        }

        public override void OnEnter()
        {
            if (null != Target && null != Target.Value)
            {
                Apply(Target.Value);
            }
            Finish();
        }

        /// <summary>
        /// Public and static so that the same revival can run outside a state machine.
        /// </summary>
        public static void Apply(GameObject target)
        {
            if (null != target)
            {
                MonsterComponent monsterComp = target.GetComponent<MonsterComponent>();
                if (null != monsterComp)
                {
                    monsterComp.ReActivate();
                }
            }
        }
        
    }
}
