/*
 * Plays a skill's visual and sound effects on one or many targets, optionally after a bezier trail
 * flying from the caster. OnEnter first calls the subclass hook OnBeforeEnter to fill in the
 * effect name, sound and trail name, then resolves targets from TargetTypeObject. It either spawns
 * trails, whose completion callback later spawns the hit effects, or spawns the hits directly.
 * Finishing goes through OnFinishedEvent, which finishes at once or arms a timer polled by
 * OnUpdate, while a separate three second timer ends the action regardless. The abstract hooks let
 * subclasses choose when to call OnFinishedEvent.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base class of skill effect type.
    /// Not to be use.
    /// </summary>
    public abstract class PlaySkillEffect : FsmStateAction
    {
        /// <summary>
        /// Added to the wait when there is no effect to play; with Wait at 0 the action then
        /// finishes 0.7 seconds after entry.
        /// </summary>
        protected static float CUSTOM_SKILL_WAIT = 0.7f;

        /// <summary>
        /// Local Y offset for aiming above a monster, or above any target for the "Arrow" effect,
        /// turned into world space through the target's transform.
        /// </summary>
        public static float MONSTERUI_OFFSET_Y = 125f;

        /// <summary>
        /// Seconds of accumulated frame time after which OnUpdate ends the action even if a trail
        /// or a wait is still pending.
        /// </summary>
        protected static readonly float m_ForceFinishedTime = 3f;

        [RequiredField]
        public FsmGameObject CasterObject;

        /// <summary>
        /// Cast to BaseSkillCastComponent.TargetType; it drives target choice in
        /// PlayBezierPathEffect, PlayEffect, GenerateTargetObjectList and SetIsOnHeroFlag.
        /// </summary>
        public FsmInt TargetTypeObject;
        public FsmGameObject TargetObject;
        /// <summary>
        /// Comma-separated indices read only by the CustomHeroSlots and CustomMonsters types; for
        /// example "0,2" selects the units at indices 0 and 2.
        /// </summary>
        public FsmString TargetObjectIndexList;

        /// <summary>
        /// Wait duration, it will wait for a period then go to next state.
        /// </summary>
        [Tooltip("Wait duration, it will wait for a period then go to next state.")]
        public FsmFloat Wait = 0f;

        public FsmBool IsPlayingBezierPathEffect = false;
        public FsmString BezierPathEffectName = string.Empty;

        [RequiredField]
        public FsmString SkillName;

        /// <summary>
        /// Passed unchanged to BezierPathComponent.Init for every trail.
        /// </summary>
        public FsmInt ControlPath;

        public FsmBool IsColorAssigned = false;
        public FsmColor AssignedColor;
        public FsmEvent FinishedEvent;

        /// <summary>
        /// Sound played with each spawned hit; set by the subclass in OnBeforeEnter.
        /// </summary>
        protected int m_EffectSoundID;

        protected GameObject m_Caster;
        protected GameObject m_Target;

        /// <summary>
        /// Set from the hero default when the action is constructed; subclasses overwrite it in
        /// OnBeforeEnter before any trail is spawned.
        /// </summary>
        protected string m_DefaultBezierPathEffectName = BattleEffectManager.Instance.HeroBezierPathEffectName;
        protected string m_BezierPathEffectName = string.Empty;
        protected string m_EffectName = string.Empty;

        /// <summary>
        /// Set by OnFinishedEvent when a positive wait must elapse; OnUpdate then compares m_Timer
        /// with m_TriggerFinishedTime.
        /// </summary>
        protected bool m_IsWaiting = false;

        protected float m_Wait;

        protected float m_TriggerFinishedTime = 0f;
        /// <summary>
        /// Starts at Time.time when waiting begins and grows by Time.deltaTime each update, so it
        /// reaches m_TriggerFinishedTime after m_Wait seconds of frame time.
        /// </summary>
        protected float m_Timer;

        /// <summary>
        /// Rebuilt by GenerateTargetObjectList on each call; for Monsters it is replaced by the
        /// team's own list, which callers test for null.
        /// </summary>
        protected List<GameObject> m_TargetList;

        /// <summary>
        /// Set for the hero target types and passed to BuffDebuffComponent when the hit effect and
        /// sprite are chosen.
        /// </summary>
        protected bool m_IsOnHero = false;

        protected float m_ForceFinishedTimer = 0f;

        /// <summary>
        /// Trails of this entry still flying; the hits are played once, when the last one lands.
        /// </summary>
        protected int m_PendingTrailCount = 0;

        /// <summary>
        /// Called first in OnEnter; it must set m_Caster, m_EffectName, m_EffectSoundID and the
        /// trail names, because everything after depends on them.
        /// </summary>
        protected abstract void OnBeforeEnter();
        protected abstract void OnAfterEnter();
        protected abstract void OnAfterSpawnBezierPathEffect();
        protected abstract void OnAfterSpawnEffect();

        protected PlaySkillEffect()
        {

        }

        /// <summary>
        /// A null target cannot be aimed at, so the action goes straight to finishing instead of
        /// spawning a trail.
        /// </summary>
        protected virtual void OnPlayBezierPathEffect(GameObject target)
        {
            if (null != target)
            {
                SpawnBezierPathEffect(GetTargetPosition(target));
            }
            else
            {
                OnFinishedEvent();
            }
        }

        protected virtual void OnPlayEffect(GameObject target)
        {
            if (null != target)
            {
                SpawnEffect(GetTargetPosition(target));
            }
            else
            {
                OnFinishedEvent();
            }
        }

        public override void Reset()
        {
            CasterObject = null;
            TargetTypeObject = 0;
            TargetObject = null;
            TargetObjectIndexList = string.Empty;

            IsPlayingBezierPathEffect = false;
            BezierPathEffectName = string.Empty;
            ControlPath = 0;

            IsColorAssigned = false;
            AssignedColor = null;
            FinishedEvent = null;
        }

        public override void OnEnter()
        {
            // The hook runs first so that the effect name it supplies decides which branch below
            // is taken.
            OnBeforeEnter();

            // Per-entry state is cleared so that the timers and the trail count from an earlier
            // entry of the state do not carry over.
            m_IsWaiting = false;
            m_ForceFinishedTimer = 0f;
            m_PendingTrailCount = 0;
            m_Wait = Wait.Value;

            SetIsOnHeroFlag();

            // An empty name or the literal "None" means no effect: the wait grows by
            // CUSTOM_SKILL_WAIT and the action finishes without calling OnAfterEnter. For example,
            // Wait 0.5 finishes 1.2 seconds later.
            if (!string.IsNullOrEmpty(m_EffectName) && !m_EffectName.Equals("None"))
            {
                // A null TargetObject keeps m_Target from an earlier entry; the multi-target types
                // do not use it.
                if (null != TargetObject.Value)
                {
                    m_Target = TargetObject.Value;
                }
                if (IsPlayingBezierPathEffect.Value)
                {
                    PlayBezierPathEffect();
                }
                else
                {
                    PlayEffect();
                }
            }
            else
            {
                m_Wait += CUSTOM_SKILL_WAIT;
                OnFinishedEvent();
                return;
            }

            // Runs after the effects have started, so a subclass can finish at once when no trail
            // is in flight.
            OnAfterEnter();
        }

        protected void SpawnBezierPathEffect(Vector3 targetPosition)
        {
            // Without a caster there is no start point, so no trail is spawned and the action
            // finishes.
            if (null != m_Caster && null != m_Caster.transform)
            {
                Vector3 sourcePoint = GetTargetPoint(m_Caster);
                GameObject bezierPathObj = BattleEffectManager.Instance.SpawnEffectByName(m_BezierPathEffectName, sourcePoint);
                if (null != bezierPathObj)
                {
                    BattleEffectManager.Instance.ResetTrail(bezierPathObj);
                    BezierPathComponent bezierPathComp = bezierPathObj.GetComponent<BezierPathComponent>();
                    if (null != bezierPathComp)
                    {
                        Vector3 endPoint = targetPosition;
                        // The hit effects are spawned from the completion callback of the last
                        // trail, not right away, so one trail per target still hits each once.
                        ++m_PendingTrailCount;
                        bezierPathComp.Init(bezierPathComp.Duration, sourcePoint, endPoint, Color.white, ControlPath.Value,
                            () =>
                            {
                                // Each landing trail decrements the count, and only the last one
                                // calls PlayEffect, which resolves the targets again and spawns
                                // every hit. For example, three targets give a count of 3, and the
                                // hits spawn on the third callback.
                                if (--m_PendingTrailCount <= 0)
                                {
                                    PlayEffect();
                                }
                            });

                        AudioManager.Instance.PlaySound(AudioManager.EventType.AttackParticleTrail, 1f, true, false);
                    }
                }

                // Called once per trail request, whether or not a trail object was spawned.
                OnAfterSpawnBezierPathEffect();
            }
            else
            {
                OnFinishedEvent();
            }
        }

        protected void SpawnEffect(Vector3 targetPosition)
        {
            string effectName = m_EffectName;
            string spriteName = string.Empty;
            // Both the effect name and the sprite come back through out parameters, chosen by
            // BuffDebuffComponent from m_EffectName and m_IsOnHero.
            BuffDebuffComponent.GetBuffDebuffEffectInfo(m_EffectName, m_IsOnHero, out effectName, out spriteName);
            GameObject hitEffectObj = BattleEffectManager.Instance.SpawnEffectByName(effectName);
            if (null != hitEffectObj)
            {
                hitEffectObj.transform.position = targetPosition;
                BuffDebuffComponent.ApplyBuffDebuffEffectImage(hitEffectObj, spriteName);
            }

            if (IsColorAssigned.Value && null != hitEffectObj)
            {
                ColorModifierComponent colorComp = hitEffectObj.GetComponent<ColorModifierComponent>();
                if (null != colorComp)
                {
                    colorComp.SetColor(AssignedColor.Value);
                }
            }

            // Plays once per hit, so a multi-target skill plays the sound once for each target.
            AudioManager.Instance.PlaySound(m_EffectSoundID, 1f, false);
            // Runs after every hit; subclasses use it to finish the action when a trail came
            // first.
            OnAfterSpawnEffect();
        }

        protected void PlayBezierPathEffect()
        {
            // In trail mode HeroSlots aims a single trail at m_Target, while PlayEffect later
            // spawns hits on every hero in the team.
            BaseSkillCastComponent.TargetType targetType = (BaseSkillCastComponent.TargetType)TargetTypeObject.Value;
            switch (targetType)
            {
                case BaseSkillCastComponent.TargetType.HeroTeam:
                    // For HeroTeam the trail aims at the team's HP object when one exists,
                    // otherwise at the previous m_Target.
                    if (null != HeroTeamComponent.Current && null != HeroTeamComponent.Current.HPObject)
                    {
                        m_Target = HeroTeamComponent.Current.HPObject;
                    }
                    OnPlayBezierPathEffect(m_Target);
                    break;
                case BaseSkillCastComponent.TargetType.HeroSlots:
                    OnPlayBezierPathEffect(m_Target);
                    break;
                case BaseSkillCastComponent.TargetType.Monster:
                    OnPlayBezierPathEffect(m_Target);
                    break;
                case BaseSkillCastComponent.TargetType.CustomHeroSlots:
                // Each listed target gets its own trail, and all of them are counted in
                // m_PendingTrailCount.
                case BaseSkillCastComponent.TargetType.Monsters:
                case BaseSkillCastComponent.TargetType.CustomMonsters:
                    GenerateTargetObjectList();
                    if (null != m_TargetList && m_TargetList.Count > 0)
                    {
                        for (int i = 0; i < m_TargetList.Count; i++)
                        {
                            OnPlayBezierPathEffect(m_TargetList[i]);
                        }
                    }
                    else
                    {
                        // With no targets no trail callback will ever arrive, so the action
                        // finishes here.
                        OnFinishedEvent();
                    }
                    break;
                case BaseSkillCastComponent.TargetType.None:
                default:
                    OnFinishedEvent();
                    break;
            }
        }

        protected void PlayEffect()
        {
            BaseSkillCastComponent.TargetType targetType = (BaseSkillCastComponent.TargetType)TargetTypeObject.Value;
            switch (targetType)
            {
                case BaseSkillCastComponent.TargetType.HeroTeam:
                    // For HeroTeam the hit is placed on the team object itself, not on the HP
                    // object that the trail flew to.
                    if (null != HeroTeamComponent.Current)
                    {
                        m_Target = HeroTeamComponent.Current.gameObject;
                    }
                    OnPlayEffect(m_Target);
                    break;
                case BaseSkillCastComponent.TargetType.Monster:
                    OnPlayEffect(m_Target);
                    break;
                case BaseSkillCastComponent.TargetType.HeroSlots:
                case BaseSkillCastComponent.TargetType.CustomHeroSlots:
                case BaseSkillCastComponent.TargetType.Monsters:
                case BaseSkillCastComponent.TargetType.CustomMonsters:
                    GenerateTargetObjectList();
                    if (null != m_TargetList && m_TargetList.Count > 0)
                    {
                        for (int i = 0; i < m_TargetList.Count; i++)
                        {
                            OnPlayEffect(m_TargetList[i]);
                        }
                    }
                    else
                    {
                        OnFinishedEvent();
                    }
                    break;
                case BaseSkillCastComponent.TargetType.None:
                default:
                    OnFinishedEvent();
                    break;
            }
        }

        /// <summary>
        /// For example, m_Wait 0.5 arms a finish at Time.time + 0.5, while zero or a negative value
        /// finishes at once.
        /// </summary>
        protected void OnFinishedEvent()
        {
            if (m_Wait > 0)
            {
                m_IsWaiting = true;
                m_TriggerFinishedTime = Time.time + m_Wait;
                m_Timer = Time.time;
            }
            else
            {
                OnFinished();
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (m_IsWaiting)
            {
                m_Timer += Time.deltaTime;
                if (m_Timer >= m_TriggerFinishedTime)
                {
                    OnFinished();
                }
            }

            // This timer runs from entry whether or not a wait is armed, so any wait longer than
            // three seconds is cut short; Wait 5 ends at 3 seconds.
            m_ForceFinishedTimer += Time.deltaTime;
            if (m_ForceFinishedTimer >= m_ForceFinishedTime)
            {
                OnFinished();
            }
        }

        /// <summary>
        /// Sends FinishedEvent, when one is set, before marking the action finished.
        /// </summary>
        private void OnFinished()
        {
            if (null != FinishedEvent)
            {
                Fsm.Event(FinishedEvent);
            }
            Finish();
        }

        /// <summary>
        /// Aim point priority is a SpineTargetPointComponent anywhere in the children, then
        /// MONSTERUI_OFFSET_Y above a MonsterComponent, then the object's position. Z is forced to
        /// 0, and a null unit yields the origin.
        /// </summary>
        public static Vector3 GetTargetPoint(GameObject unit)
        {
            Vector3 targetPoint = Vector3.zero;
            if (null != unit)
            {
                bool calculated = false;

                SpineTargetPointComponent spinePointComp = unit.GetComponentInChildren<SpineTargetPointComponent>();
                if (null != spinePointComp)
                {
                    targetPoint = spinePointComp.WorldTargetPoint;
                    calculated = true;
                }

                if (!calculated)
                {
                    MonsterComponent monsterComp = unit.GetComponent<MonsterComponent>();
                    if (null != monsterComp)
                    {
                        targetPoint = unit.transform.TransformPoint(
                                        new Vector3(0f, MONSTERUI_OFFSET_Y));
                        calculated = true;
                    }
                }

                if (!calculated)
                {
                    targetPoint = unit.transform.position;
                }
            }
            targetPoint.z = 0f;
            return targetPoint;
        }

        protected Vector3 GetTargetPosition(GameObject target)
        {
            // The "Arrow" effect always aims at the raised offset point and skips the component
            // checks in GetTargetPoint.
            bool isArrow = m_EffectName.Equals("Arrow");
            
            Vector3 targetPosition = Vector3.zero;

            if (null != target)
            {
                if (isArrow)
                {
                    targetPosition = target.transform.TransformPoint(new Vector3(0f, MONSTERUI_OFFSET_Y));
                }
                else
                {
                    targetPosition = GetTargetPoint(target);
                }
            }

            targetPosition.z = 0f;

            return targetPosition;
        }

        protected void GenerateTargetObjectList()
        {
            // A fresh list on every call, so targets from an earlier entry are dropped; target
            // types not handled below leave it empty.
            m_TargetList = new List<GameObject>();
            if (null != m_TargetList)
            {
                BaseSkillCastComponent.TargetType targetType = (BaseSkillCastComponent.TargetType)TargetTypeObject.Value;
                switch (targetType)
                {
                    // HeroSlots copies the whole hero list in order.
                    case BaseSkillCastComponent.TargetType.HeroSlots:
                        if (null != HeroTeamComponent.Current && null != HeroTeamComponent.Current.HeroList)
                        {
                            for (int i = 0; i < HeroTeamComponent.Current.HeroList.Count; i++)
                            {
                                m_TargetList.Add(HeroTeamComponent.Current.HeroList[i]);
                            }
                        }
                        break;
                    case BaseSkillCastComponent.TargetType.Monsters:
                        if (null != MonsterTeamComponent.Current)
                        {
                            // Replaces the new list with the team's list of alive monsters.
                            m_TargetList = MonsterTeamComponent.Current.GetAlivedMonsters();
                        }
                        break;
                    case BaseSkillCastComponent.TargetType.CustomHeroSlots:
                        if (null != HeroTeamComponent.Current && null != TargetObjectIndexList && !string.IsNullOrEmpty(TargetObjectIndexList.Value))
                        {
                            // Each entry is parsed with int.Parse, which throws on a non-numeric
                            // or empty entry such as the middle of "1,,2". A null lookup result is
                            // still added, and OnPlayEffect then finishes for that entry.
                            string[] list = TargetObjectIndexList.Value.Split(new char[] {','});
                            if (list.Length > 0)
                            {
                                for (int i = 0; i < list.Length; i++)
                                {
                                    m_TargetList.Add(HeroTeamComponent.Current.GetHeroByIndex(int.Parse(list[i])));
                                }
                            }
                        }
                        break;
                    case BaseSkillCastComponent.TargetType.CustomMonsters:
                        if (null != MonsterTeamComponent.Current && null != TargetObjectIndexList && !string.IsNullOrEmpty(TargetObjectIndexList.Value))
                        {
                            string[] list = TargetObjectIndexList.Value.Split(new char[] { ',' });
                            if (list.Length > 0)
                            {
                                for (int i = 0; i < list.Length; i++)
                                {
                                    m_TargetList.Add(MonsterTeamComponent.Current.GetMonsterByIndex(int.Parse(list[i])));
                                }
                            }
                        }
                        break;
                }
            }
        }

        protected void SetIsOnHeroFlag()
        {
            // Only sets the flag, and only for the three hero target types.
            BaseSkillCastComponent.TargetType targetType = (BaseSkillCastComponent.TargetType)TargetTypeObject.Value;
            switch (targetType)
            {
                case BaseSkillCastComponent.TargetType.HeroTeam:
                case BaseSkillCastComponent.TargetType.HeroSlots:
                case BaseSkillCastComponent.TargetType.CustomHeroSlots:
                    m_IsOnHero = true;
                    break;
            }
        }
    }
}
