/*
 * Prepares a battle from the current level: it sets up the level, builds and resets the gem pool,
 * and computes the wheel cooldown by passing it through every hero's equipment buffs. HasGameBuilt
 * is false while this runs and true afterwards, and a static callback set beforehand fires once
 * when the build finishes.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GameBuilderComponent")]
    public class GameBuilderComponent : MonoBehaviour
    {
        public LevelComponent LevelComponent;
        public GemPoolComponent GemPoolComponent;
        public WheelTriggerComponent WheelTriggerComponent;

        public bool HasGameBuilt = false;

        public delegate void OnAfterGameBuilt();

        /// <summary>
        /// Static, so it is shared by all builders; it is cleared after firing, so a handler has to
        /// be set again for each build.
        /// </summary>
        public static OnAfterGameBuilt OnAfterGameBuiltDelegator;

        public bool BuildGame(int levelID)
        {
            HasGameBuilt = false;
            LevelInfo currentLevel = LevelSystem.Instance.CurrentLevel;
            if (null != currentLevel && null != LevelComponent)
            {
                LevelComponent.SetupLevel(currentLevel.Clone());
            }

            if (null != GemPoolComponent)
            {
                GemPoolComponent.CreateGemPool();
                GemPoolComponent.ResetState();
            }

            if (null != WheelTriggerComponent)
            {
                WheelTriggerComponent.SetRatio(1.0f);

                // The cooldown is chained: each hero's equipment adjusts the value the previous
                // hero produced, starting from CDTime, so with two heroes the result is hero 2's
                // adjustment of hero 1's adjustment.
                float finalCDTime = WheelTriggerComponent.CDTime;

                foreach (GameObject go in HeroTeamComponent.Current.HeroList)
                {
                    HeroComponent heroComp = go.GetComponent<HeroComponent>();
                    if (null != heroComp)
                    {
                        GCDDataField gcd = (GCDDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new GCDDataField(heroComp.GetHeroInfo().UnitContent, finalCDTime), heroComp.GetHeroInfo().EquipmentInfoObject);

                        finalCDTime = gcd.Value;
                    }
                }

                WheelTriggerComponent.ApplyCDTime(finalCDTime);
            }

            HasGameBuilt = true;

            // Invoked only after HasGameBuilt is set, so handlers see the game as built.
            if (OnAfterGameBuiltDelegator != null)
            {
                OnAfterGameBuiltDelegator();
                OnAfterGameBuiltDelegator = null;
            }

            return true;
        }

    }
}
