/*
 * Loops over the heroes whose ability consumes a given gem type, one hero per state entry. Init
 * scans team slots 0 to 5 and checks each hero's HeroAbilityComponent gem list. Each entry stores
 * and removes the head of the result and sends LoopEvent. When nothing remains, the list is
 * rebuilt and FinishedEvent is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    [Tooltip( "Get heroes by used gem type." )]
    [ActionCategory("GamePlay")]
    public class GetNextHeroByUsedGemType : FsmStateAction
    {
        [RequiredField]
        public FsmInt GemType;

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
                    HeroAbilityComponent heroAbilityComponent = goHero.GetComponent<HeroAbilityComponent>();
                    // A hero without the ability component, its ability info or a gem list is
                    // skipped.
                    if (heroAbilityComponent != null && heroAbilityComponent.HeroAbilityInfo != null &&
                        heroAbilityComponent.HeroAbilityInfo.ConsumedGemList != null)
                    {
                        // The hero is added once per matching entry, so a hero whose list holds
                        // the gem twice is stored on two separate entries.
                        for (int j = 0; j < heroAbilityComponent.HeroAbilityInfo.ConsumedGemList.Count; ++ j )
                        {
                            if ((int)heroAbilityComponent.HeroAbilityInfo.ConsumedGemList[j] == GemType.Value)
                            {
                                m_HeroPool.Add(goHero);
                            }
                        }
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
                // Rebuilding here means the next entry starts a new pass using the current
                // GemType.
                Init();

                Fsm.Event(FinishedEvent);
                return;
			}

			// Heroes come out in ascending slot order.
			StoreResult.SetValue( m_HeroPool[0] );

			m_HeroPool.RemoveAt(0);
			
            if (LoopEvent != null)
            {
                Fsm.Event(LoopEvent);
            }
        }
    }
}
