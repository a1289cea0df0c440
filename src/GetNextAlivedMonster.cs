/*
 * Hands out living monsters one per state entry so an FSM can loop over them. The first entry
 * takes MonsterTeamComponent's alive list and works out a pick limit. Each later entry stores the
 * head of the list, removes it and sends LoopEvent, until the limit is reached or the list runs
 * out, and then FinishedEvent is sent. The pool and the counter are fields on the action, so they
 * carry over between entries.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [Tooltip("Get alived monster.")]
    [ActionCategory("GamePlay")]
    public class GetNextAlivedMonster : FsmStateAction
    {
        [RequiredField]
        public FsmInt PickCount;

		[ActionSection("Store Result")]
		[RequiredField]
		[Tooltip("Store the alived monster.")]
		[UIHint(UIHint.Variable)]
        public FsmVar StoreResult;

        [Tooltip( "Event to send to get the next alived monster." )]
        public FsmEvent LoopEvent;
        
        [Tooltip( "Event to send when there are no more alived monster.")]
        public FsmEvent FinishedEvent;
        
        List<GameObject> m_MonsterPool = null;
        int m_PickCount;
        int m_NextPick = 0;

        public override void Reset()
        {
            StoreResult = null;
            LoopEvent = null;
            FinishedEvent = null;
        }

        public override void OnEnter()
        {
            DoGetNextPick();
            Finish();
        }

        void Init()
        {
            m_MonsterPool = MonsterTeamComponent.Current.GetAlivedMonsters();

            if (m_MonsterPool != null)
            {
                // The limit cannot exceed the number of monsters found: PickCount 5 with 3 alive
                // monsters gives 3 picks.
                m_PickCount = Mathf.Min(PickCount.Value, m_MonsterPool.Count);
            }

            m_NextPick = 0;
        }

        void DoGetNextPick()
        {
            if (m_MonsterPool == null)
            {
                Init();
            }
            
			if (m_MonsterPool.Count <= 0 || m_NextPick >= m_PickCount)
			{
                // Clearing the pool makes the next entry call Init again, which starts a fresh
                // pass over the current alive list.
                m_MonsterPool = null;

                if (FinishedEvent != null)
                {
                    Fsm.Event(FinishedEvent);
                }
                return;
			}

			StoreResult.SetValue( m_MonsterPool[0] );

			m_MonsterPool.RemoveAt(0);

			m_NextPick++;
            if (LoopEvent != null)
            {
                Fsm.Event(LoopEvent);
            }
        }
    }
}
