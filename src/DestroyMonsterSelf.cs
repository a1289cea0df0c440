/*
 * Takes the object in Caster and sets the value of its HP component to zero, then sends
 * "TriggerHurt" to its PlayMakerFSM so that state machine can react. The action finishes in the
 * same frame, and no Destroy call is made here.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Destroy Monster Self
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Destroys monster itself")]
    public class DestroyMonsterSelf : FsmStateAction
    {
        [RequiredField]
        public FsmGameObject Caster;

        public override void Reset()
        {
            Caster = null;
        }

        public override void OnEnter()
        {
            if ((null != Caster) && (null != Caster.Value))
            {
                Apply(Caster.Value);
            }

            Finish();
        }

        /// <summary>
        /// Static, so other code can apply the same effect without an action instance; HP is zeroed
        /// before the event so any handler reading HP sees zero.
        /// </summary>
        public static void Apply(GameObject target)
        {
            if (target != null)
            {
                HpPropertyComponent hpInstance = target.GetComponent<HpPropertyComponent>();
                if (null != hpInstance)
                {
                    hpInstance.Value = 0;
                }

                // GetComponent returns the first PlayMakerFSM when the object has several, so only
                // that one receives the event.
                PlayMakerFSM fsmInstance = target.GetComponent<PlayMakerFSM>();
                if (null != fsmInstance)
                {
                    fsmInstance.SendEvent("TriggerHurt");
                }
            }
        }
    }
}
