using UnityEngine;

using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Apply heal.
    /// </summary>
    [Tooltip("Apply heal to Target")]
    [ActionCategory("GamePlay")]
    public class ApplyHeal : FsmStateAction
    {
        /// <summary>
        /// The attacker.
        /// </summary>
        [Tooltip("Object who trigger the heal")]
        public FsmGameObject Caster;

        /// <summary>
        /// The receiver.
        /// </summary>
        [Tooltip("Object who receive the heal")]
        public FsmGameObject Receiver;

        /// <summary>
        /// The heal amount.
        /// </summary>
        [Tooltip("Amount of hp received")]
        public FsmFloat HealAmount;

        /// <summary>
        /// Shared static inputs for the computed heal; ResetParameters returns them to 0 and 1.
        /// </summary>
        public static float Power;
        public static float EquipmentPower;

        /// <summary>
        /// Gets or sets the power times.
        /// </summary>
        /// <value>The power times.</value>
        public static float PowerTimes = 1f;

        /// <summary>
        /// Gets or sets the critical times.
        /// </summary>
        /// <value>The critical times.</value>
        public static float CriticalTimes = 1f;

        /// <summary>
        /// Resets the parameters.
        /// </summary>
        public static void ResetParameters()
        {
            Power = 0f;
            EquipmentPower = 0f;
            PowerTimes = 1f;
            CriticalTimes = 1f;
        }

        /// <summary>
        /// Can work after entering the state. Override for any action that initializes itself at the beginning of the state or for activating systems, etc.
        /// </summary>
        public override void OnEnter()
        {
            // A null caster or receiver skips the heal but the action still finishes.
            if (null != Caster.Value && null != Receiver.Value)
            {
                Apply(Caster.Value, Receiver.Value, HealAmount.Value);
            }

            Finish();
        }

        /// <summary>
        /// Apply the healing to the receiver.
        /// </summary>
        /// <param name="attacker">Attacker.</param>
        /// <param name="receiver">Receiver.</param>
        /// <param name="isHot">If set to <c>true</c> is hot.</param>
        public static void Apply(GameObject attacker, GameObject receiver, bool isHot = false)
        {
            //Healing = (Power + EquipPower) * SkillHealing
            float healAmount = Mathf.Max(1f, (Power + EquipmentPower)) * PowerTimes * CriticalTimes;

            // Base power is clamped to at least 1 before the multipliers, as in damage.
            Apply(attacker, receiver, healAmount, isHot);
        }

        /// <summary>
        /// Apply the healing to the receiver
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="healAmount"></param>
        /// <returns></returns>
        protected static void Apply(GameObject caster, GameObject receiver, float healAmount, bool isHOT = false)
        {
            //Apply HealBuff effect first if receiver has HealBuff component.

            float finalHealAmount = Mathf.Ceil(healAmount);
            // Rounded up first, then the heal buff scales it; 7.3 becomes 8 before the buff.
            HealBuffComponent hbc = receiver.GetComponent<HealBuffComponent>();
            if (hbc != null)
            {
                finalHealAmount = hbc.ApplyEffect(finalHealAmount, "HealBuff");
            }

            //Trigger power buff action if it is not the hot but the hero heal monster.
            if (!isHOT)
            {
                // A direct heal on a hero or the team triggers every active monster's power buff;
                // heal-over-time ticks never do.
                HeroComponent heroComp = receiver.GetComponent<HeroComponent>();
                HeroTeamComponent htc = receiver.GetComponent<HeroTeamComponent>();
                if (heroComp != null || htc != null)
                {
                    //Check all monster on the board and see it has cast action to heal the hero.
                    System.Collections.Generic.List<GameObject> monsterList =
                        MonsterTeamComponent.Current.GetActiveMonsters();

                    for (int i = 0; i < monsterList.Count; i++)
                    {
                        PowerBuffWhenHealComponent quickBuffComp = 
                            monsterList[i].GetComponent<PowerBuffWhenHealComponent>();
                        if(quickBuffComp != null)
                        {
                            quickBuffComp.Trigger(monsterList[i]);
                        }
                    }
                }
            }


            // The amount is only added through IncreaseHPAmountWhenHPGreaterZero, so whether a 0
            // hp target heals is left to that method.
            Apply(receiver, finalHealAmount);
        }

        /// <summary>
        /// Applies the heal to the receiver.
        /// </summary>
        /// <param name="receiver">Receiver.</param>
        /// <param name="healAmount">Heal amount.</param>
        private static void Apply(GameObject receiver, float healAmount)
        {
            if (null != receiver)
            {
                //Update hp value
                HpPropertyComponent component = receiver.GetComponent<HpPropertyComponent>();
                if (null != component)
                {
                    component.IncreaseHPAmountWhenHPGreaterZero(healAmount);
                }
            }
        }
    }
}
