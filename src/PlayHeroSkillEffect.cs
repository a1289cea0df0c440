/*
 * Plays a hero skill's effects on top of the shared flow in PlaySkillEffect. Before that flow
 * runs, it takes the effect name and sound ID from the caster's ability or active-skill component
 * and picks the bezier trail name. It then decides when the action ends. Without a trail it ends
 * right after entry. With a trail it ends after a hit effect is spawned, because the hits only
 * appear once the trails land.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Play hero skill effect
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Play hero skill effect")]
    public class PlayHeroSkillEffect : PlaySkillEffect
    {
        /// <summary>
        /// Filled by SetupHeroInfo from the caster's HeroComponent; keeps its previous value when
        /// the caster has no such component.
        /// </summary>
        protected HeroInfo m_HeroInfo;

        /// <summary>
        /// When true the skill is looked up on HeroAbilityComponent by object name, otherwise on
        /// HeroActiveSkillComponent.
        /// </summary>
        [RequiredField]
        public FsmBool IsAbility = true;

        [RequiredField]
        public FsmBool IsApplyToAllMonsters = false;

        public PlayHeroSkillEffect()
        {
            
        }

        protected override void OnBeforeEnter()
        {
            if (null != CasterObject.Value)
            {
                m_Caster = CasterObject.Value;
                SetupHeroInfo();
                BasicSkillInfo skillInfo = null;
                if (IsAbility.Value)
                {
                    HeroAbilityComponent comp = m_Caster.GetComponent<HeroAbilityComponent>();
                    if (null != comp)
                    {
                        skillInfo = comp.GetBasicSkillInfoByObjectName(SkillName.Value);
                    }
                }
                else
                {
                    HeroActiveSkillComponent comp = m_Caster.GetComponent<HeroActiveSkillComponent>();
                    if (null != comp)
                    {
                        skillInfo = comp.GetBasicSkillInfoByObjectName(SkillName.Value);
                    }
                }
                
                // If no component has the skill, m_EffectName keeps its previous value; an empty
                // or "None" name makes OnEnter skip every effect and finish after the wait.
                if (null != skillInfo)
                {
                    m_EffectName = skillInfo.EffectName;
                    m_EffectSoundID = skillInfo.SoundID;
                }
                
                m_DefaultBezierPathEffectName = BattleEffectManager.Instance.HeroBezierPathEffectName;
                m_BezierPathEffectName = BezierPathEffectName.Value;
                // An empty trail name falls back to the effect manager's hero default.
                if (string.IsNullOrEmpty(BezierPathEffectName.Value))
                {
                    m_BezierPathEffectName = m_DefaultBezierPathEffectName;
                }
            }
        }

        protected override void OnAfterEnter()
        {
            if (!IsPlayingBezierPathEffect.Value)
            {
                OnFinishedEvent();
            }
        }

        protected override void OnAfterSpawnBezierPathEffect()
        {

        }

        protected override void OnAfterSpawnEffect()
        {
            // With a trail this runs from the trail's completion callback, so finishing here ends
            // the action only after the hits have been spawned.
            if (IsPlayingBezierPathEffect.Value)
            {
                OnFinishedEvent();
            }
        }
        
        protected void SetupHeroInfo()
        {
            if (null != m_Caster)
            {
                HeroComponent comp = m_Caster.GetComponent<HeroComponent>();
                if (null != comp)
                {
                    m_HeroInfo = comp.GetHeroInfo();
                }
            }
        }
    }
}
