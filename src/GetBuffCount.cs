using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Get the target buff or debuff count
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Get the target buff or debuff count")]
    public class GetBuffCount : FsmStateAction
    {
        /// <summary>
        /// Target object.
        /// </summary>
        [Tooltip("Target object.")]
        public FsmGameObject Target;

        /// <summary>
        /// A flag to determine Buff or debuff.
        /// </summary>
        [Tooltip("A flag to determine Buff or debuff.")]
        public FsmBool IsBuff = false;

        /// <summary>
        /// Store the result of the buff or debuff
        /// </summary>
        [Tooltip("Store the result of the buff or debuff count.")]
        [ActionSection("Store Result")]
        [UIHint(UIHint.Variable)]
        public FsmFloat StoreResult;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            // The integer count is stored into a float variable.
            StoreResult.Value = Apply(Target.Value, IsBuff.Value);

            Finish();
        }

        /// <summary>
        /// Counts the components whose IsBuff matches the flag, so false counts debuffs. A null
        /// target gives 0.
        /// </summary>
        public static int Apply(GameObject target, bool isBuff)
        {
            int nBuffCount = 0;

            if (target != null)
            {
                BuffDebuffComponent[] buffDebuffArray = target.GetComponents<BuffDebuffComponent>();
                for(int iIndex = 0; iIndex < buffDebuffArray.Length; iIndex++)
                {
                    if (buffDebuffArray[iIndex].IsBuff == isBuff) nBuffCount++;
                }
            }

            return nBuffCount;
        }
    }
}
