/*
 * Reads the hit count of a hero caster's skill into an FSM int variable. OnEnter casts the
 * SkillType int to the BaseSkillCastComponent.SkillType enum and passes it with the caster to the
 * static Apply. Apply picks which skill component to read from that enum, and it can also be
 * called directly from code.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [Tooltip("Apply damage to Target")]
    [ActionCategory("GamePlay")]
    public class GetHitCount : FsmStateAction
    {
        [Tooltip("Caster who trigger a skill")]
        public FsmGameObject Caster;

		[UIHint(UIHint.Variable)]
        public FsmInt Store;

        [Tooltip("Type of skill, 1 - Active, 2 - Ability, 3 - Normal")]
        public FsmInt SkillType = 3;
    
        public override void Reset()
        {
            
        }

        public override void OnEnter()
        {
            if (null != Caster && null != Caster.Value)
            {
                // Store is written only when Caster is set; otherwise it keeps its earlier value,
                // and Finish runs either way.
                Store.Value = Apply(Caster.Value, (BaseSkillCastComponent.SkillType)SkillType.Value);
            }
            Finish();
        }

        /// <summary>
        /// Returns 0 when the caster is null, has no HeroComponent, or lacks the component that
        /// matches the skill type; HeroComponent is only checked for presence and is never read.
        /// </summary>
        public static int Apply(GameObject caster, BaseSkillCastComponent.SkillType skillType)
        {
            int iRet = 0;
            if (caster != null)
            {
                HeroComponent heroComponent = caster.GetComponent<HeroComponent>();
                if (heroComponent != null)
                {
                    switch (skillType)
                    {
                        case BaseSkillCastComponent.SkillType.HeroActive:
                            {
                                HeroActiveSkillComponent heroActiveSkillComponent = caster.GetComponent<HeroActiveSkillComponent>();

                                if (null != heroActiveSkillComponent)
                                {
                                    iRet = heroActiveSkillComponent.SkillHitCount;
                                }
                            }
                            break;
                        case BaseSkillCastComponent.SkillType.HeroAbility:
                            {
                                HeroAbilityComponent heroAbilityComponent = caster.GetComponent<HeroAbilityComponent>();

                                if (null != heroAbilityComponent)
                                {
                                    iRet = heroAbilityComponent.SkillHitCount;
                                }
                            }
                            break;
                        // Any enum value other than HeroActive and HeroAbility logs an error and
                        // leaves the result at 0.
                        default:
                            Debug.LogError("The action can only be applied to Hero Caster!!");
                            break;
                    }
                }
            }

            return iRet;
        }
    }
}
