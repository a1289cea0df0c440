/*
 * Silences heroes of one class. It replaces the random pick in MSSilenceComponent.Cast with a pass
 * over the current hero list, calling the inherited CastSkill for each hero whose class type
 * matches m_Factor.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 根據英雄職業的種類施加英雄角色沉默效果
    /// </summary>
    public class MSSilenceByClassTypeComponent : MSSilenceComponent
    {
        public MSSilenceByClassTypeComponent() : base()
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
                    // GetComponent is called on each list entry directly, so a null entry in
                    // HeroList is not skipped.
                    HeroComponent heroComponent = HeroTeamComponent.Current.HeroList[i].GetComponent<HeroComponent>();
                    // m_Factor, parsed as an int at index 2, is compared with the class type's
                    // numeric value; for example, m_Factor 2 silences each hero whose
                    // ClassTypeObject casts to 2.
                    if (heroComponent != null &&
                        heroComponent.GetHeroInfo() != null &&
                        (int)heroComponent.GetHeroInfo().ClassTypeObject == m_Factor)
                    {
                        CastSkill(HeroTeamComponent.Current.HeroList[i]);
                    }
                }
            }
        }
    }
}
