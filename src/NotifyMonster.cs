/*
 * Sets the IsGetNextSkill bool on a caster's FSM named Monster when Message is GetNextSkill.
 * OnEnter finds and caches that FSM. OnUpdate sets the bool and finishes, so the action stays
 * active each frame until both the cached FSM and the matching message are present.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("GamePlay")]
    [Tooltip("Active / Inactive hero by index.")]
    public class NotifyMonster : FsmStateAction
    {
        private PlayMakerFSM m_CasterFSM = null;

        [RequiredField]
        [Tooltip("The skill caster")]
        public FsmGameObject CasterObject;
        public FsmString Message;
        public override void  OnEnter()
        {
            if (!CasterObject.IsNone)
            {
                PlayMakerFSM[] casterFSMs = CasterObject.Value.GetComponents<PlayMakerFSM>();
                if (null != casterFSMs)
                {
                    for (int i = 0; i < casterFSMs.Length; ++i)
                    {
                        // Only the first FSM with exactly this name is used.
                        if (casterFSMs[i].FsmName == "Monster")
                        {
                            m_CasterFSM = casterFSMs[i];
                            break;
                        }
                    }
                }
            }
        }
       
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (Message.Value.Equals("GetNextSkill") 
                && null != m_CasterFSM)
            {
                FsmBool check= m_CasterFSM.FsmVariables.GetFsmBool("IsGetNextSkill");
                if (null != check)
                {
                    check.Value = true;
                }
                // Finish runs even when the FSM has no such bool variable.
                Finish();
            }
        }
    }
}
