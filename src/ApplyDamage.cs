/*
 * Deals damage from a source object to a receiver: it scales the amount, applies buff components,
 * may add knockdown hits from equipment, and either lowers the receiver's hp or reflects the hit
 * back along a bezier path effect. The static Power, EquipmentPower, PowerTimes and CriticalTimes
 * are shared by every caller and feed only the four-argument Apply; ResetParameters returns them
 * to neutral. Control passes from the public Apply to the protected Apply, which then ends either
 * in the private receiver Apply or in ApplyReflectEffect. ApplyReflectEffect defers that same
 * private Apply into a path callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Apply Damage.
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Apply damage to Target")]
    public class ApplyDamage : FsmStateAction
    {

        /// <summary>
        /// Attacker. 
        /// </summary>
        [Tooltip("Object who trigger the attack")]
        public FsmGameObject Attacker;

        /// <summary>
        /// Reveiver.
        /// </summary>
        [Tooltip("Object who receive the attack")]
        public FsmGameObject Receiver;

        /// <summary>
        /// Amount of hp loss
        /// </summary>
        [Tooltip("Amount of hp received")]
        public FsmFloat DamageAmount;

        /// <summary>
        /// Number of hits.
        /// </summary>
        [Tooltip("Amount of hits received")]
        public FsmInt HitCount = 0;

        /// <summary>
        /// Static, so every ApplyDamage instance and caller reads and writes the same values until
        /// ResetParameters runs.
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
        /// The empty body means a PlayMaker reset leaves the field values as they are.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Resets the parameters.
        /// </summary>
        public static void ResetParameters()
        {
            // With both powers at zero, the sum in the four-argument Apply is raised to 1, so the
            // next computed damage is 1 × 1 × 1 = 1 until the fields are set again.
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
            // If either object is missing, no damage is dealt, but the action still finishes
            // below.
            if(null != Attacker.Value && null != Receiver.Value)
            {
                // DamageAmount is a float, so this call picks the protected overload and skips the
                // static power formula; the returned amount is discarded.
                Apply(Attacker.Value, Receiver.Value, DamageAmount.Value ,HitCount.Value);
            }
		
		    Finish();
        }

        /// <summary>
        /// Example: Power 3, EquipmentPower 4, PowerTimes 1.5 and CriticalTimes 2 give max(1, 7) ×
        /// 1.5 × 2 = 21. The floor of 1 applies only to the sum, so a PowerTimes of 0 still yields
        /// 0.
        /// </summary>
        public static float Apply(GameObject attacker, GameObject receiver, int hitCount = 0, bool canBeReflected = true)
        {
            //Damage = (Power + EquipPower) * SkillDamage
            float damageAmount = Mathf.Max(1f, Power + EquipmentPower) * PowerTimes * CriticalTimes;
            
            return Apply(attacker, receiver, damageAmount, hitCount, canBeReflected);
        }



        /// <summary>
        /// Apply the damage to the receiver
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="damageAmount"></param>
        /// <returns></returns>
        protected static float Apply(GameObject attacker, GameObject receiver, float damageAmount, int hitCount, bool canBeReflected = true)
        {
            // Rounds up before any buff, e.g. 20.2 becomes 21. The receiver must be non-null from
            // here on, because GetComponent is called on it directly.
            float originalDamageAmount = Mathf.Ceil(damageAmount);

            //DamageBuff effect
            DamageBuffComponent dbc = receiver.GetComponent<DamageBuffComponent>();
            if(dbc != null)
            {
                // DamageBuffComponent may change the amount before knockdown and reflection are
                // considered.
                originalDamageAmount = dbc.ApplyEffect(originalDamageAmount, "DamageBuff");
            }

            //KnockDown rate: equip * skill buff
            hitCount = ApplyHitCount(attacker, receiver, hitCount);

            //Reflection effect
            ReflectionBuffComponent reflectionComponent = receiver.GetComponent<ReflectionBuffComponent>();
            // When reflection applies, the receiver takes no hp loss here, and the
            // heal-on-attacked buff is not triggered.
            if (null != reflectionComponent && canBeReflected)
            {
                //Apply the reflection buff first
                originalDamageAmount = reflectionComponent.ApplyEffect(originalDamageAmount, "ReflectionBuff");

                // The reflected damage lands only when the path effect's callback runs, not before
                // this method returns.
                ApplyReflectEffect(reflectionComponent, attacker, receiver, originalDamageAmount, hitCount);
            }
            else
            {
                //Damage value: after reflection
                originalDamageAmount = Apply(receiver, originalDamageAmount, hitCount);

                // Reached only for unreflected hits, after the receiver's hp has already been
                // lowered.
                HealCasterWhenBeenAttackedBuffComponent healBuffComponent = receiver.GetComponent<HealCasterWhenBeenAttackedBuffComponent>();
                if (healBuffComponent != null)
                {
                    healBuffComponent.Trigger(attacker);
                }
                
            }

            // Returns the post-defence damage for a normal hit, or the ReflectionBuff-adjusted
            // amount for a reflected one.
            return originalDamageAmount;
        }

        /// <summary>
        /// Applies the damage to the reciever.
        /// </summary>
        /// <param name="receiver">Receiver.</param>
        /// <param name="damage">Damage.</param>
        private static float Apply(GameObject receiver, float damage, int hitCount)
        {
            // For a null receiver, the damage comes back unchanged and nothing is modified.
            if(null != receiver)
            {
                //Update the knock down hitcount
                KnockDownComponent kdc = receiver.GetComponent<KnockDownComponent>();
                if(null != kdc)
                {
                    // Each hit lowers the knockdown counter by hitCount, which may include the
                    // extra knockdown hits from ApplyHitCount.
                    kdc.CurrentHitCount -= hitCount;
                }
                
                //Damage resist
                DefencePropertyComponent dpc = receiver.GetComponent<DefencePropertyComponent>();
                if(null != dpc)
                {
                    // Defence is subtracted, but the result never drops below 1: 10 damage against
                    // 3 defence gives 7, and against 12 defence it gives 1.
                    damage = Mathf.Max(1,damage - dpc.CurrentValue);
                }

                //Update hp value
                HpPropertyComponent component = receiver.GetComponent<HpPropertyComponent>();
                if(null != component)
                {
                    // Hp is lowered directly here, with no clamp applied in this method.
                    component.Value -= damage;
                }
                
                PlayMakerFSM fsm = receiver.GetComponent<PlayMakerFSM>();
                if(null != fsm)
                {
                    // The event is sent even when the receiver has no hp component.
                    fsm.SendEvent("TriggerHurt");
                }
            }

            return damage;
        }

        private static void ApplyReflectEffect(ReflectionBuffComponent reflectionComponent, GameObject attacker,  GameObject receiver , float damage, int hitCount)
        {
            if(reflectionComponent != null)
            {
                //Execute reflection effect
                if(reflectionComponent.IsReflectToAllMonsters)
                {
                    //Apply damage to all monsters in the monster team.
                    List<GameObject> monsters = MonsterTeamComponent.Current.GetAlivedMonsters();
                    // `monster` is declared inside the loop, so each callback captures its own
                    // monster rather than the last one. Each path runs from the HP bar position to
                    // that monster.
                    for (int i = 0; i < monsters.Count; i++)
                    {
                        GameObject monster = monsters[i];
                        ApplyBezierPathEffect(monster, GetHPBarPosition(), monster.transform.position, () =>
                        {
                            Apply(monster, damage, hitCount);
                            ApplyHeroWeaponEffect(reflectionComponent.HeroWeaponEffectName, monster);
                        });
                    }
                }
                else
                {
                    //Update the attack path depends on the reveiver class
                    ApplyBezierPathEffect(attacker, GetObjectPositionForBezierPathEffect(receiver), GetObjectPositionForBezierPathEffect(attacker), () =>
                    {
                        // A hero source with a current team has the reflected damage applied to
                        // the team object instead, with no weapon effect.
                        if (attacker.GetComponent<HeroComponent>() != null && HeroTeamComponent.Current != null)
                        {
                            Apply(HeroTeamComponent.Current.gameObject, damage, hitCount);
                        }
                        else
                        {
                            Apply(attacker, damage, hitCount);
                            ApplyHeroWeaponEffect(reflectionComponent.HeroWeaponEffectName, attacker);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Gets the HP bar position.
        /// </summary>
        /// <returns>The HP bar position.</returns>
        private static Vector3 GetHPBarPosition()
        {
            // Falls back to the origin when there is no team or no HP object.
            if (HeroTeamComponent.Current != null && HeroTeamComponent.Current.HPObject != null)
            {
                return HeroTeamComponent.Current.HPObject.transform.position;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Heroes and the team object resolve to the HP bar position rather than to their own
        /// transform.
        /// </summary>
        private static Vector3 GetObjectPositionForBezierPathEffect(GameObject target)
        {
            Vector3 result = Vector3.zero;

            if(target != null)
            {
                result = target.gameObject.transform.position;

                //Update the target postion for hero or teamcanvas.
                if (target.GetComponent<HeroComponent>() != null ||
                    target.GetComponent<HeroTeamComponent>() != null)
                {
                    result = GetHPBarPosition();
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the bezier path effect.
        /// </summary>
        /// <param name="target">Target.</param>
        private static void ApplyBezierPathEffect(GameObject target, Vector3 startPosition, Vector3 endPosition, Action callback)
        {
            //Check the atttacker is monster or hero
            if (target != null)
            {
                // A target that carries MonsterComponent gets HeroBezierPathEffectName; any other
                // target gets MonsterBezierPathEffectName.
                string effectName = BattleEffectManager.Instance.MonsterBezierPathEffectName;
                if(target.GetComponent<MonsterComponent>())
                {
                    effectName = BattleEffectManager.Instance.HeroBezierPathEffectName;
                }

                //Spawn the bezierpath effect gameobject
                GameObject bezierPath = BattleEffectManager.Instance.SpawnEffectByName(effectName, startPosition);

                // If the effect fails to spawn or lacks BezierPathComponent, the callback never
                // runs, so the deferred damage is not applied. The z of both path ends is set to
                // 0.
                if(bezierPath != null)
                {
                    //Update the target postion
                    BezierPathComponent bpc = bezierPath.GetComponent<BezierPathComponent>();
                    if(bpc != null)
                    {
                        // Apply the damage to attacker.
                        bpc.Init(0.5f, new Vector3(startPosition.x, startPosition.y, 0f),
                                    new Vector3(endPosition.x, endPosition.y, 0f), Color.white,
                                    0, callback);


                        //Play the weapon hitting sound effect.
                        AudioManager.Instance.PlaySound(AudioManager.EventType.AttackParticleTrail, 1f, true, false);
                    }
                }
            }
           
        }

        /// <summary>
        /// Spawns the named effect at the target's x and y with z set to 0; a null target or an
        /// empty name does nothing.
        /// </summary>
        private static void ApplyHeroWeaponEffect(string weaponEffectName, GameObject target)
        {
            if(target != null && !string.IsNullOrEmpty(weaponEffectName))
            {
                GameObject weaponEffectObject = BattleEffectManager.Instance.SpawnEffectByName(weaponEffectName);
                if(weaponEffectObject != null)
                {
                    Vector3 pos = target.transform.position;
                    pos.z = 0f;
                    weaponEffectObject.transform.position = pos;
                }
            }
        }

        /// <summary>
        /// Returns hitCount, possibly raised by the receiver's KnockdownHitCount when the source is
        /// a hero whose equipment yields a positive knockdown rate.
        /// </summary>
        private static int ApplyHitCount(GameObject attacker, GameObject receiver, int hitCount)
        {
            if(attacker != null)
            {
                //for hero: calcuate the knockdown rate.
                HeroComponent hc = attacker.GetComponent<HeroComponent>();
                if(hc != null)
                {
                    HeroInfo heroInfo = hc.GetHeroInfo();
                    if(heroInfo != null)
                    {
                        KnockdownRateDataField knockdownDataField = (KnockdownRateDataField) EquipmentSystem.Instance.ApplyEquipBuffDebuff(
                             new KnockdownRateDataField(heroInfo.UnitContent, 0f),
                             heroInfo.EquipmentInfoObject);

                        // Random.Range(0,100) with ints yields 0–99, so a rate of 0.25 passes for
                        // values 0–24, which is a 25% chance. A rate of 1 or more always passes.
                        if(knockdownDataField.Value > 0f && UnityEngine.Random.Range(0,100) < knockdownDataField.Value*100)
                        {
                            MonsterComponent mc = receiver.GetComponent<MonsterComponent>();
                            if(mc != null)
                            {
                                // Only monster receivers add knockdown hits; other receivers keep
                                // the original count.
                                hitCount += mc.KnockdownHitCount;
                            }
                        }
                    }
                }
            }

            // With no hero source, the count is returned unchanged.
            return hitCount;
        }
    }
}
