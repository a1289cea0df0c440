/*
 * Loops over the heroes of one class, one hero per state entry. Init keeps the heroes from slots 0
 * to 5 whose hero info class, cast to int, equals ClassType. Each entry then stores and removes
 * the head of that list and sends LoopEvent, and an empty list sends FinishedEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    [Tooltip( "Get heroes by class." )]
    [ActionCategory("GamePlay")]
    public class GetNextHeroByClassType : FsmStateAction
    {
        [RequiredField]
        public FsmInt ClassType;

      	[ActionSection("Store Result")]
      	[RequiredField]
      	[Tooltip( "Store the picked hero." )]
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
            for (int i = 0; i < 6; ++ i)
            {
                GameObject goHero = HeroTeamComponent.Current.GetHeroByIndex(i);
                if (goHero != null)
                {
                    HeroComponent heroComponent = goHero.GetComponent<HeroComponent>();
                    // Heroes with no HeroComponent or no hero info are left out instead of being
                    // compared.
                    if (heroComponent != null && heroComponent.GetHeroInfo() != null &&
                        (int)heroComponent.GetHeroInfo().ClassTypeObject == ClassType.Value)
                    {
                        m_HeroPool.Add(goHero);
                    }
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
                // ClassType is read only in Init, so a change to it takes effect on the pass after
                // FinishedEvent.
                Init();

                Fsm.Event(FinishedEvent);
                return;
			}

			// Heroes come out in team slot order, because Init added them by ascending slot index.
			StoreResult.SetValue( m_HeroPool[0] );

			m_HeroPool.RemoveAt(0);

            if (LoopEvent != null)
            {
                Fsm.Event(LoopEvent);
            }
        }
    }
}
