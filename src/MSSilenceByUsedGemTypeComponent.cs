/*
 * Silences heroes whose ability consumed a given gem type. It walks the current hero list and each
 * hero's ConsumedGemList, and calls the inherited CastSkill whenever a gem's numeric value equals
 * m_Factor.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據克制的屬性對英雄施加沉默技能
    /// </summary>
    public class MSSilenceByUsedGemTypeComponent : MSSilenceComponent
    {
        public MSSilenceByUsedGemTypeComponent() : base()
        {
        }

        /// <summary>
        /// 施放技能
        /// </summary>
        public override void Cast()
        {
            if (HeroTeamComponent.Current != null && HeroTeamComponent.Current.HeroList != null)
            {
                for (int i = 0; i < HeroTeamComponent.Current.HeroList.Count; i++)
                {
                    HeroAbilityComponent heroAbility = HeroTeamComponent.Current.HeroList[i].GetComponent<HeroAbilityComponent>();
                    if (heroAbility != null && heroAbility.HeroAbilityInfo != null && heroAbility.HeroAbilityInfo.ConsumedGemList != null)
                    {
                        // Heroes without an ability component, ability info or gem list are
                        // skipped.
                        for (int index = 0; index < heroAbility.HeroAbilityInfo.ConsumedGemList.Count; index++)
                        {
                            // There is no break, so a hero whose list holds the matching gem type
                            // twice gets CastSkill, and so the silence buff, twice.
                            if ((int)heroAbility.HeroAbilityInfo.ConsumedGemList[index] == m_Factor)
                            {
                                CastSkill(HeroTeamComponent.Current.HeroList[i]);
                            }
                        }
                    }
                }
            }
        }
    }
}
