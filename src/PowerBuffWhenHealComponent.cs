/*
 * A buff that holds the name of a skill to cast. Trigger looks that skill up in the target's
 * monster skill pool and applies a PowerBuffComponent built from the skill's first basic skill
 * info. It then plays the buff effect at the target and removes itself. Only the skill name is
 * saved and restored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Do something when heal buff applied
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/PowerBuffWhenHealComponent")]
    public class PowerBuffWhenHealComponent : BuffDebuffComponent
    {
        public string CastSkillName = string.Empty;

        private PowerBuffWhenHealComponent()
        {
            Criteria = "PowerBuffWhenHeal";
        }

        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(CastSkillName);
        }

        public override void Deserialize(List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                CastSkillName = parameter[0];
            }
        }

        public void Trigger(GameObject target)
        {
            if (null != target)
            {
                MonsterSkillPoolComponent skill_pool = target.GetComponent<MonsterSkillPoolComponent>();
                if (null != skill_pool)
                {
                    MonsterSkillComponent skill = skill_pool.GetSkillByName(CastSkillName);
                    if (null != skill &&
                        null != skill.CurrentSkillInfo &&
                        null != skill.CurrentSkillInfo.BasicSkillInfoList &&
                        skill.CurrentSkillInfo.BasicSkillInfoList.Count > 0)
                    {
                        // ApplyBuff takes the component type as a string, and the effect plays
                        // only when the result is a BuffDebuffComponent.
                        BuffDebuffComponent power_buff = BuffDebuffComponent.ApplyBuff(target, "PowerBuffComponent",
                            skill.CurrentSkillInfo.BasicSkillInfoList[0]) as BuffDebuffComponent;
                        if (null != power_buff)
                        {
                            // Play effect
                            power_buff.SpawnBuffDebuffEffect(target.gameObject.transform.position, false);
                        }

                        // Removal follows whenever a usable skill is found, even if the applied
                        // buff came back null, so the trigger acts at most once. A missing pool or
                        // skill leaves this component for a later call.
                        UnityEngine.Object.DestroyImmediate(this);
                    }
                }
            }
        }
    }
}
