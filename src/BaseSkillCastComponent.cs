using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base of the skill cast components (HS* for heroes, MS* for monsters) that sit on the skill
    /// objects under a caster. A cast comes as the "Execute" event that the GM command path sends
    /// to the skill object's FSM after writing the parameters into its ParameterParserComponent;
    /// the FSM's Execute state, or the host in its place, then calls Execute, which runs the steps
    /// the subclasses override, in order:
    /// Initialize, ParseBasicParameters, ParseSkillParameters, SetTarget, SetEffectVariables, Cast
    /// (CastSkill on each target), PostCast.
    /// SetEffectVariables hands the caster, target, target type and skill name to the FSM's effect
    /// actions (PlayHeroSkillEffect, PlayMonsterSkillEffect); when it returns true the cast waits
    /// m_EffectWait seconds so the effect shows before the hit.
    /// </summary>
    [RequireComponent(typeof(ParameterParserComponent))]
    [RequireComponent(typeof(PlayMakerFSM))]
    public class BaseSkillCastComponent : MonoBehaviour
    {
        /// <summary>
        /// Who casts; hero casts carry it as "1", "2" or "3" in parameter 2.
        /// </summary>
        public enum SkillType
        {
            None = 0,
            HeroActive = 1,
            HeroAbility = 2,
            HeroNormal = 3,
            Monster = 4,
        }

        /// <summary>
        /// What a cast is aimed at, also handed to the effect actions as an int.
        /// </summary>
        public enum TargetType
        {
            None = 0,
            /// <summary>The hero team object, m_Target.</summary>
            HeroTeam = 1,
            /// <summary>Every hero on the wheel, one by one.</summary>
            HeroSlots = 2,
            /// <summary>One monster, m_Target.</summary>
            Monster = 3,
            /// <summary>Every living monster, one by one; m_Target is null.</summary>
            Monsters = 4,
            /// <summary>The heroes in m_TargetList.</summary>
            CustomHeroSlots = 5,
            /// <summary>The monsters in m_TargetList.</summary>
            CustomMonsters = 6,
        }

        protected GameObject m_Caster;

        protected GameObject m_Target;

        protected TargetType m_TargetTypeObject = TargetType.None;

        protected List<GameObject> m_TargetList;

        /// <summary>
        /// Parameter 0: the skill object's name for a hero, the skill prefab name for a monster.
        /// The buff and effect lookups find the skill info by it.
        /// </summary>
        protected string m_SkillPrefabName = string.Empty;

        protected SkillType m_SkillType = SkillType.None;

        /// <summary>
        /// Seconds between the effect variables being set and the cast.
        /// </summary>
        protected float m_EffectWait = 0f;

        protected PlayMakerFSM m_PlayMakerFSM;

        protected ParameterParserComponent m_ParameterParser;

        protected FsmBool m_FsmIsPlayBezierPath;

        protected FsmGameObject m_FsmCaster;

        protected FsmGameObject m_FsmTarget;

        protected FsmInt m_FsmTargetType;

        protected FsmString m_FsmSkillName;

        protected FsmInt m_FsmSkillType;

        protected virtual void Awake()
        {
            m_PlayMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
            m_ParameterParser = gameObject.GetComponent<ParameterParserComponent>();
        }

        /// <summary>
        /// Runs one cast with the parameters the parser holds now.
        /// </summary>
        public void Execute()
        {
            Initialize();
            ParseBasicParameters();
            ParseSkillParameters();
            SetTarget();
            if (SetEffectVariables() && m_EffectWait > 0f && gameObject.activeInHierarchy)
            {
                StartCoroutine(CastAfterEffectWait(m_EffectWait));
            }
            else
            {
                Cast();
                PostCast();
            }
        }

        private IEnumerator CastAfterEffectWait(float wait)
        {
            yield return new WaitForSeconds(wait);
            Cast();
            PostCast();
        }

        /// <summary>
        /// Clears what the last cast left and looks up the FSM variables the effect actions read.
        /// </summary>
        public virtual void Initialize()
        {
            if (null == m_PlayMakerFSM)
            {
                m_PlayMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
            }
            if (null == m_ParameterParser)
            {
                m_ParameterParser = gameObject.GetComponent<ParameterParserComponent>();
            }

            m_Caster = null;
            m_Target = null;
            m_TargetList = null;
            m_TargetTypeObject = TargetType.None;
            m_SkillType = SkillType.None;
            m_EffectWait = 0f;

            if (null != m_PlayMakerFSM)
            {
                m_FsmIsPlayBezierPath = m_PlayMakerFSM.FsmVariables.GetFsmBool("IsPlayBezierPath");
                m_FsmCaster = m_PlayMakerFSM.FsmVariables.GetFsmGameObject("Caster");
                m_FsmTarget = m_PlayMakerFSM.FsmVariables.GetFsmGameObject("Target");
                m_FsmTargetType = m_PlayMakerFSM.FsmVariables.GetFsmInt("TargetType");
                m_FsmSkillName = m_PlayMakerFSM.FsmVariables.GetFsmString("SkillName");
                m_FsmSkillType = m_PlayMakerFSM.FsmVariables.GetFsmInt("SkillType");
            }
        }

        public virtual void ParseBasicParameters()
        {
            if (null != m_ParameterParser)
            {
                m_SkillPrefabName = m_ParameterParser.GetString(0);
            }
        }

        public virtual void ParseSkillParameters()
        {
        }

        public virtual void SetTarget()
        {
        }

        /// <summary>
        /// Hands the cast's caster, target, target type, skill name and skill type to the FSM.
        /// Subclasses add their effect switches after calling it, and return true when the cast
        /// should wait for the effect.
        /// </summary>
        public virtual bool SetEffectVariables()
        {
            if (null != m_FsmCaster)
            {
                m_FsmCaster.Value = m_Caster;
            }
            if (null != m_FsmTarget)
            {
                m_FsmTarget.Value = m_Target;
            }
            if (null != m_FsmTargetType)
            {
                m_FsmTargetType.Value = (int)m_TargetTypeObject;
            }
            if (null != m_FsmSkillName)
            {
                m_FsmSkillName.Value = m_SkillPrefabName;
            }
            if (null != m_FsmSkillType)
            {
                m_FsmSkillType.Value = (int)m_SkillType;
            }
            return false;
        }

        /// <summary>
        /// Applies CastSkill to each target of the target type. The lists are copied first, so a
        /// target that dies or leaves during the cast does not break the loop.
        /// </summary>
        public virtual void Cast()
        {
            switch (m_TargetTypeObject)
            {
                case TargetType.HeroSlots:
                    if (null != HeroTeamComponent.Current && null != HeroTeamComponent.Current.HeroList)
                    {
                        CastSkillOnEach(new List<GameObject>(HeroTeamComponent.Current.HeroList));
                    }
                    break;
                case TargetType.Monsters:
                    if (null != MonsterTeamComponent.Current)
                    {
                        List<GameObject> monsters = MonsterTeamComponent.Current.GetAlivedMonsters();
                        if (null != monsters)
                        {
                            CastSkillOnEach(new List<GameObject>(monsters));
                        }
                    }
                    break;
                case TargetType.CustomHeroSlots:
                case TargetType.CustomMonsters:
                    if (null != m_TargetList)
                    {
                        CastSkillOnEach(new List<GameObject>(m_TargetList));
                    }
                    break;
                default:
                    CastSkill(m_Target);
                    break;
            }
        }

        private void CastSkillOnEach(List<GameObject> targets)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                if (null != targets[i])
                {
                    CastSkill(targets[i]);
                }
            }
        }

        public virtual void CastSkill(GameObject target)
        {
        }

        public virtual void PostCast()
        {
        }
    }
}
