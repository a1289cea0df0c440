/*
 * Hands out dead or inactive monsters one per state entry for FSM loops. On the first entry, Init
 * takes MonsterTeamComponent's inactive list and works out a pick limit. Each entry stores and
 * removes the head of the list, counts it and sends LoopEvent. Once the count reaches the limit or
 * the list is empty, FinishedEvent is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [Tooltip("Get dead & inactive monster.")]
    [ActionCategory("GamePlay")]
    public class GetNextInactiveMonster : FsmStateAction
    {
        [RequiredField]
        public FsmInt PickCount;

		[ActionSection("Store Result")]
		[RequiredField]
		[Tooltip("Store the dead monster.")]
		[UIHint(UIHint.Variable)]
        public FsmVar StoreResult;

        [Tooltip( "Event to send to get the next inactive monster." )]
        public FsmEvent LoopEvent;
        
        [Tooltip( "Event to send when there are no more inactive monster.")]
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
            m_MonsterPool = MonsterTeamComponent.Current.GetInactiveMonsters();

            if (m_MonsterPool != null)
            {
                // The limit is capped to the list size: PickCount 2 with 5 inactive monsters gives
                // 2 picks, and the third entry finishes.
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
                // Dropping the pool forces Init on the next entry, so a new pass reads a fresh
                // inactive list.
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
