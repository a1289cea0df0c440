/*
 * Picks distinct heroes from team slots 0 to 5 at random, one per state entry. Init gathers the
 * heroes, records how many there are and clamps PickCount. Each entry removes a random hero from
 * the pool, stores it and sends LoopEvent. After PickCount picks, the pool is rebuilt and
 * FinishedEvent is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    [Tooltip( "Get an unique random hero from a pool.")]
    [ActionCategory( "GamePlay" )]
    public class GetNextRandomHero : FsmStateAction
    {
        public FsmInt PickCount;
        
        private int m_NextPick = 0;

      	[ActionSection("Store Result")]
      	[RequiredField]
      	[Tooltip( "Store the picked hero." )]
      	[UIHint( UIHint.Variable )]
        public FsmVar StoreResult;

        [Tooltip( "Event to send to get the next child." )]
        public FsmEvent LoopEvent;
        
        [Tooltip( "Event to send when there are no more children." )]
        public FsmEvent FinishedEvent;

        private List<GameObject> m_HeroPool;
        private int m_HeroCount;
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
    		m_HeroPool = new List<GameObject>( 6 );
            for (int i = 0; i < 6; ++ i)
            {
                GameObject goHero = HeroTeamComponent.Current.GetHeroByIndex(i);
                if (goHero != null)
                {
                    m_HeroPool.Add(goHero);
                }
            }
            // The limit is taken from the pool built from slots 0 to 5, so it matches the heroes
            // that can be picked.
            m_HeroCount = m_HeroPool.Count;
            // The clamped value is written back into the FSM variable, so it persists: PickCount 7
            // with 4 heroes becomes 4, and a negative value becomes 0.
            PickCount.Value = Mathf.Clamp(PickCount.Value, 0, m_HeroCount);
            m_NextPick = 0;
    	}

        void DoGetNextPick()
        {
            if (m_HeroPool == null)
            {
                Init();
            }

            // The pool holds m_HeroCount minus m_NextPick heroes, and this test keeps that number
            // above zero, so the pool is never empty when Random.Range runs.
            if (m_NextPick >= m_HeroCount || m_NextPick >= PickCount.Value)
            {
                Init();

                Fsm.Event(FinishedEvent);
                return;
            }
            
            // For ints the upper bound is exclusive, so the index stays inside the remaining pool.
            // Removing the hero stops it being picked again in this pass.
            int iIndex = Random.Range(0, m_HeroPool.Count);
			StoreResult.SetValue( m_HeroPool[iIndex] );

			m_HeroPool.RemoveAt(iIndex);

			if (m_NextPick >= m_HeroCount)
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
