using UnityEngine;

using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Apply buff.
    /// </summary>
    [Tooltip("Apply buff object to target.")]
    [ActionCategory("GamePlay")]
    public class ApplyBuff : FsmStateAction
    {
        /// <summary>
        /// The attacker who cast the buff.
        /// </summary>
        [Tooltip("Object who cast the buff.")]
        public FsmGameObject Caster;

        /// <summary>
        /// The target of the buff.
        /// </summary>
        [Tooltip("Object who receive the buff.")]
        public FsmGameObject Target;

        /// <summary>
        /// The skill type.
        /// </summary>
        [Tooltip("A flag to determine it is team / ability skill.")]
        public FsmInt SkillTypeObject;

        /// <summary>
        /// Name of the skill.
        /// </summary>
        [Tooltip("The prefab name of the skill.")]
        public FsmString SkillPrefabName;

        /// <summary>
        /// Name of the effect.
        /// </summary>
        [Tooltip("Name of the buff to be added on the component.")]
        public FsmString BuffName;

        /// <summary>
        /// The resulting buff component.
        /// </summary>
        [ActionSection("Store Result")]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result of the buff component.")]
        public FsmObject StoreResult;

        /// <summary>
        /// The interval.
        /// </summary>
        [Tooltip("The buff triggered interval.")]
        public FsmFloat Interval = 2f;

        /// <summary>
        /// How many times to call the apply buff method.
        /// </summary>
        [Tooltip("The buff triggered count.")]
        public FsmInt TriggerCounts = 1;

        /// <summary>
        /// Instantly trigger the buff effect
        /// </summary>
        [Tooltip("Instantly trigger the buff action.")]
        public FsmBool InstantTrigger = false;

        /// <summary>
        /// Can work after entering the state. Override for any action that initializes itself at the beginning of the state or for activating systems, etc.
        /// </summary>
        public override void OnEnter()
        {
            // Apply the buff action.
            StoreResult.Value = Apply(Caster.Value, Target.Value, BuffName.Value, 
                                Interval.Value, TriggerCounts.Value, SkillPrefabName.Value,
                                InstantTrigger.Value, (BaseSkillCastComponent.SkillType)SkillTypeObject.Value);

            // Action completes.
            Finish();
        }

        /// <summary>
        /// Apply the buff action.
        /// </summary>
        /// <param name="caster">Caster.</param>
        /// <param name="target">Target.</param>
        /// <param name="buffName">Buff name.</param>
        /// <param name="interval">Interval.</param>
        /// <param name="triggerCounts">Trigger counts.</param>
        /// <param name="skillPrefabName">Skill prefab name.</param>
        /// <param name="isInstantTrigger">If set to <c>true</c> is instant trigger.</param>
        /// <param name="skillType">Skill type.</param>
        public static Component Apply(GameObject caster, GameObject target, string buffName, 
                                    float interval, int triggerCounts, string skillPrefabName,
                                    bool isInstantTrigger, BaseSkillCastComponent.SkillType skillType)
        {
            // Get the basic skill info
            BasicSkillInfo skill = GetBasicSkillInfo(caster, skillPrefabName, skillType);
            // With no skill info (null caster, empty prefab name, HeroNormal type or missing
            // component) no buff is applied and null is returned.
            if (skill != null)
            {

                // Update the interval by equipment for a single triggered buff.
                if (triggerCounts == 1 && caster != null && target != null)
                {
                    // Equipment only rescales the interval when a hero casts a buff that fires
                    // once; repeated or monster-cast buffs keep the given interval.
                    HeroComponent hc = caster.GetComponent<HeroComponent>();
                    if (hc != null)
                    {
                        HeroInfo heroInfo = hc.GetHeroInfo();
                        if(heroInfo != null)
                        {
                            // A monster target gets its interval scaled only by debuffs, while any
                            // other target is scaled only by buffs, so a hero debuff on a hero is
                            // unscaled.
                            MonsterComponent monsterComp = target.GetComponent<MonsterComponent>();
                            if (monsterComp != null)
                            {
                                // Calculate the interval by equipment if it is debuff for monster.
                                if (skill.IsBuff == false)
                                {
                                    // The cast assumes ApplyEquipBuffDebuff returns the same field
                                    // type it was given.
                                    MonsterDebuffDurationDataField resultField = (MonsterDebuffDurationDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(
                                         new MonsterDebuffDurationDataField(heroInfo.UnitContent, interval),
                                        heroInfo.EquipmentInfoObject);

                                    // The equipment result replaces the interval, so it becomes
                                    // the buff duration passed to BuffDebuffComponent.
                                    interval = resultField.Value;
                                }
                            }
                            else
                            {
                                // Calculate the interval by equipment.
                                if(skill.IsBuff == true)
                                {
                                    HeroBuffDurationDataField resultField = (HeroBuffDurationDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(
                                         new HeroBuffDurationDataField(heroInfo.UnitContent, interval),
                                         heroInfo.EquipmentInfoObject);

                                    interval = resultField.Value;
                                }
                            }
                        }
                    }
                }

                // The target is passed on even when null; BuffDebuffComponent has to handle that
                // itself.
                return BuffDebuffComponent.ApplyBuff(target, buffName, interval, triggerCounts, skill, isInstantTrigger);
            }

            return null;
        }

        /// <summary>
        /// Gets the basic skill info.
        /// </summary>
        /// <returns>The basic skill info.</returns>
        /// <param name="skillPrefabName">Skill prefab name.</param>
        public static BasicSkillInfo GetBasicSkillInfo(GameObject caster, string skillPrefabName, BaseSkillCastComponent.SkillType skillType)
        {
            // Stays null for HeroNormal, which has no lookup, and for any other unmatched skill
            // type.
            BasicSkillInfo result = null;

            // Check the caster.
            if(caster != null && !string.IsNullOrEmpty(skillPrefabName))
            {

                // Get the team skill info.
                if(skillType == BaseSkillCastComponent.SkillType.HeroActive)
                {
                    // Hero active and ability skills are looked up by object name, monster skills
                    // by prefab name on the current monster skill.
                    HeroActiveSkillComponent hasc = caster.GetComponent<HeroActiveSkillComponent>();
                    if (hasc != null)
                    {
                        result = hasc.GetBasicSkillInfoByObjectName(skillPrefabName);
                    }
                }
                else if(skillType == BaseSkillCastComponent.SkillType.HeroAbility)
                {
                    HeroAbilityComponent hac = caster.GetComponent<HeroAbilityComponent>();
                    if (hac != null)
                    {
                        result = hac.GetBasicSkillInfoByObjectName(skillPrefabName);
                    }
                }
                else if (skillType == BaseSkillCastComponent.SkillType.HeroNormal)
                {

                }
                else if (skillType == BaseSkillCastComponent.SkillType.Monster)
                {
                    // Get the normal skill info
                    MonsterSkillPoolComponent mspc = caster.GetComponent<MonsterSkillPoolComponent>();
                    // A monster with no current skill gives no info, so the buff is skipped.
                    if (mspc != null && mspc.CurrentMonsterSkill != null)
                    {
                        result = mspc.CurrentMonsterSkill.GetBasicSkillInfoByPrefabName(skillPrefabName);
                    }
                }
            }

            return result;
        }
    }
}
