/*
 * Removes buffs or debuffs from a receiver through BuffDebuffComponent in one of three ways: a
 * single entry by name, all entries of one kind, or a number of them picked at random. OnEnter
 * passes the inspector values to the static Apply, which can also be called directly without a
 * state machine.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Remove buff in target.
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Remove buff object from target.")]
    public class RemoveBuff : FsmStateAction
    {
        /// <summary>
        /// Target of the object who remove the buff.
        /// </summary>
        [Tooltip("Target of the object who remove the buff.")]
        public FsmGameObject Receiver;

        /// <summary>
        /// Removed buff name.
        /// </summary>
        [Tooltip("Remove specify buff via name.")]
        public FsmString RemovedBuffName = string.Empty;

        /// <summary>
        /// Is remove all.
        /// </summary>
        [Tooltip("If RemovedBuffName is not assigned, it will remove all buffs or randomly remove depending on RemovedBuffCount.")]
        public FsmBool IsRemoveAll = false;

        /// <summary>
        /// Removed buff count.
        /// </summary>
        [Tooltip("Removed buff count.")]
        public FsmInt RemovedBuffCount = 1;

        /// <summary>
        /// Determine it is buff or debuff.
        /// </summary>
        [Tooltip("Determine it is buff / debuff.")]
        public FsmBool IsBuff = true;

        public RemoveBuff()
        {

        }

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            Apply(Receiver.Value, RemovedBuffName.Value, IsRemoveAll.Value, RemovedBuffCount.Value, IsBuff.Value);
            Finish();
        }

        /// <summary>
        /// The parameter defaults differ from the inspector fields: isBuff defaults to false here,
        /// while IsBuff defaults to true.
        /// </summary>
        public static void Apply(GameObject target, string removedBuffName, bool isRemoveAll = false, int removedBuffCount = 1, bool isBuff = false)
        {
            if (null != target)
            {
                // A name takes precedence, so IsRemoveAll and the count are ignored whenever a
                // name is given.
                if (!string.IsNullOrEmpty(removedBuffName))
                {
                    BuffDebuffComponent.RemoveBuffByName(target, removedBuffName);
                }
                else if (isRemoveAll)
                {
                    BuffDebuffComponent.RemoveAllBuffs(target, isBuff);
                }
                else
                {
                    // Each pass removes one random entry of the chosen kind; a count of 2 makes
                    // two calls, and zero or a negative count removes nothing.
                    for (int i = 0; i < removedBuffCount; i++)
                    {
                        BuffDebuffComponent.RandomRemoveBuff(target, isBuff);
                    }
                }
            }
        }
        
    }
}
