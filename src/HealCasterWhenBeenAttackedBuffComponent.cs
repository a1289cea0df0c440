/*
 * Holds a heal ratio of total HP and applies it through Trigger, which heals a monster target from
 * its own maximum HP, or otherwise the hero team from the team's total HP. The base Update calls
 * OnTrigger, not Trigger, so the heal happens only when Trigger is called. TotalHPRatio is the
 * single saved parameter.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HealCasterWhenBeenAttackedBuffComponent")]
    public class HealCasterWhenBeenAttackedBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Share of maximum or total HP to heal, such as 0.05 for five percent.
        /// </summary>
        public float TotalHPRatio;

        private HealCasterWhenBeenAttackedBuffComponent()
        {
            Criteria = "HealCasterWhenBeenAttacked";
        }

        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(1);
            parameter.Add(SerializeFloat(TotalHPRatio));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                TotalHPRatio = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// A null target does nothing, and a monster without HpPropertyComponent gets no heal.
        /// </summary>
        public void Trigger(GameObject target)
        {
            if (null != target)
            {
                MonsterComponent monster = target.GetComponent<MonsterComponent>();
                if (null != monster)
                {
                    HpPropertyComponent hp = target.GetComponent<HpPropertyComponent>();
                    if (null != hp)
                    {
                        ApplyHeal.ResetParameters();
                        // Example: Max 1000 with a ratio of 0.05 heals the monster for 50.
                        ApplyHeal.Power = hp.Max * TotalHPRatio;
                        ApplyHeal.Apply(target, target);
                    }
                }
                else
                {
                    // Any target without MonsterComponent leads to a heal of the hero team object,
                    // not of the target itself.
                    ApplyHeal.ResetParameters();
                    ApplyHeal.Power = HeroTeamComponent.Current.TotalHP * TotalHPRatio;
                    ApplyHeal.Apply(HeroTeamComponent.Current.gameObject, HeroTeamComponent.Current.gameObject);
                }
            }
        }
    }
}
