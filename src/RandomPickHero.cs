/*
 * Picks a random hero from the current hero team, stores it in a PlayMaker variable (null when the
 * team is empty) and finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Random pick a hero
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Random pick a hero")]
    public class RandomPickHero : FsmStateAction
    {
        [Tooltip("Store the picked hero.")]
        [UIHint(UIHint.Variable)]
        public FsmVar StoreResult;

        public RandomPickHero()
        {

        }

        public override void Reset()
        {
           
        }

        public override void OnEnter()
        {
            int num = HeroTeamComponent.Current.HeroList.Count;
            // The int overload excludes the maximum, so with 4 heroes rnd is 0 to 3; with 0 heroes
            // it returns 0 and null is stored below.
            int rnd = UnityEngine.Random.Range(0, num);
            StoreResult.SetValue(num > 0 ? HeroTeamComponent.Current.HeroList[rnd] : null);
            Finish();
        }
    }
}
