/*
 * Draws distinct random ints from 0 to PoolCount − 1, one per state entry, so an FSM can loop over
 * a shuffled subset. Init fills the pool and resets the counter. Each entry removes a random
 * element, stores it and sends LoopEvent. When the counter reaches PoolCount or PickCount, the
 * pool is refilled and FinishedEvent is sent.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;


namespace GalriVo.Inverse
{

    [ActionCategory(ActionCategory.Array)]
    [Tooltip("Get an unique random int from a pool.")]
    public class GetNextRandomInt : FsmStateAction
    {
    	[RequiredField]
        [Tooltip("Defines the int pool range to pick from at random. Starts at 0.")]
        public FsmInt PoolCount;

        public FsmInt PickCount;
        
        private int m_NextPick = 0;
      	[RequiredField]
      	[Tooltip("Store the picked int value.")]
      	[UIHint(UIHint.Variable)]
        public FsmInt StoreResult;

        [Tooltip("Event to send to get the next child.")]
        public FsmEvent LoopEvent;
        
        [Tooltip("Event to send when there are no more children.")]
        public FsmEvent FinishedEvent;

        private System.Collections.ArrayList m_IntPool;
        public override void Reset()
        {
            PoolCount = 10;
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
    		m_IntPool = new System.Collections.ArrayList();
    		// PoolCount 10 gives the values 0 to 9; a PoolCount of zero or less leaves the pool
    		// empty.
    		for (int i = 0; i < PoolCount.Value; ++ i)
    		{
    			m_IntPool.Add(i);
    		}

    		m_NextPick = 0;
    	}

        void DoGetNextPick()
        {
            if (m_IntPool == null)
            {
                Init();
            }
            
            // PickCount is not clamped here: with PoolCount 10 and PickCount 3, three values are
            // stored and the fourth entry finishes.
            if (m_NextPick >= PoolCount.Value || m_NextPick >= PickCount.Value)
            {
                Init();

                Fsm.Event(FinishedEvent);
                return;
            }
            
            int iIndex = Random.Range(0, m_IntPool.Count);
			// The ArrayList holds boxed ints, which this cast unboxes.
			StoreResult.Value = (int)m_IntPool[iIndex];
			m_IntPool.RemoveAt(iIndex);

			if (m_NextPick >= PoolCount.Value)
			{
                Init();

                Fsm.Event(FinishedEvent);
                return;
			}

			m_NextPick++;

            if (LoopEvent != null)
            {
                Fsm.Event(LoopEvent);
            }
        }
    }
}
