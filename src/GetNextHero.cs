/*
 * Walks the hero team one hero per state entry. The first entry gathers the heroes in slots 0 to
 * 5, and each entry stores and removes the head of that list and sends LoopEvent. When the list is
 * empty, FinishedEvent is sent instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    [Tooltip( "Get heroes" )]
    [ActionCategory( "GamePlay" )]
    public class GetNextHero : FsmStateAction
    {
        [ActionSection("Store Result")]
        [Tooltip( "Store the picked hero." )]
        [RequiredField]
        [UIHint( UIHint.Variable )]
        public FsmVar StoreResult;

        [Tooltip( "Event to send to get the next child." )]
        public FsmEvent LoopEvent;
        
        [Tooltip( "Event to send when there are no more children." )]
        public FsmEvent FinishedEvent;

        List<GameObject> m_HeroPool;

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
            // Empty slots are skipped, so heroes in slots 0, 2 and 3 give three loop entries and
            // then a fourth entry that finishes.
            for (int i = 0; i < 6; ++ i)
            {
                GameObject goHero = HeroTeamComponent.Current.GetHeroByIndex(i);
                if (goHero != null)
                {
                    m_HeroPool.Add(goHero);
                }
            }
		}

        void DoGetNextPick()
        {
            if (m_HeroPool == null)
            {
                Init();
            }
            
			if (m_HeroPool.Count <= 0)
			{
                // The pool is refilled before FinishedEvent is sent, so the next entry starts a
                // new pass.
                Init();

                Fsm.Event(FinishedEvent);
                return;
			}

			StoreResult.SetValue( m_HeroPool[0] );

			m_HeroPool.RemoveAt(0);

            if (LoopEvent != null)
            {
                Fsm.Event(LoopEvent);
            }
        }
    }
}
