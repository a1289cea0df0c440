/*
 * Plays a monster skill's effects on top of the shared flow in PlaySkillEffect. It takes the
 * effect name and sound from the skill currently selected in the caster's skill pool, matched by
 * prefab name, and uses the monster trail default when no trail name is set. After each hit effect
 * is spawned it can shake the camera and start a screen damage effect. It does this by sending
 * events to PlayMaker FSMs on scene objects found by name, and it finishes the action at the same
 * points as the hero variant.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Play monster skill effect
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Play monster skill effect")]
    public class PlayMonsterSkillEffect : PlaySkillEffect
    {
        /// <summary>
        /// When true, "TriggerShake" is sent to the FSM on "Main Camera" after each hit, so several
        /// targets send it several times.
        /// </summary>
        [RequiredField]
        public FsmBool IsPlayingCameraEffect = false;

        [RequiredField]
        public FsmBool IsPlayingScreenEffect = false;

        public PlayMonsterSkillEffect()
        {

        }

        protected override void OnBeforeEnter()
        {
            if (null != CasterObject.Value)
            {
                m_Caster = CasterObject.Value;
                // Only the pool's current skill is searched; a missing pool, current skill or
                // matching prefab leaves the effect name and sound unchanged.
                MonsterSkillPoolComponent skillPoolComp = m_Caster.GetComponent<MonsterSkillPoolComponent>();
                if (null != skillPoolComp)
                {
                    MonsterSkillComponent currentSkill = skillPoolComp.CurrentMonsterSkill;
                    if (null != currentSkill)
                    {
                        BasicSkillInfo skillInfo = currentSkill.GetBasicSkillInfoByPrefabName(SkillName.Value);
                        if (null != skillInfo)
                        {
                            m_EffectName = skillInfo.EffectName;
                            m_EffectSoundID = skillInfo.SoundID;
                        }
                    }
                }

                // Unlike the hero variant, the fallback trail comes from the effect manager's
                // monster setting.
                m_DefaultBezierPathEffectName = BattleEffectManager.Instance.MonsterBezierPathEffectName;
                m_BezierPathEffectName = BezierPathEffectName.Value;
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
            if (IsPlayingCameraEffect.Value)
            {
                // GameObject.Find searches active objects by name on every hit; if the object or
                // its FSM is absent, that effect is skipped without error.
                GameObject cameraObj = GameObject.Find("Main Camera");
                if (null != cameraObj)
                {
                    PlayMakerFSM fsmComp = cameraObj.GetComponent<PlayMakerFSM>();
                    if (null != fsmComp)
                    {
                        fsmComp.SendEvent("TriggerShake");
                    }
                }
            }
            if (IsPlayingScreenEffect.Value)
            {
                GameObject screenObj = GameObject.Find("Damage Effect");
                if (null != screenObj)
                {
                    PlayMakerFSM fsmComp = screenObj.GetComponent<PlayMakerFSM>();
                    if (null != fsmComp)
                    {
                        fsmComp.SendEvent("Start");
                    }
                }
            }
            // With a trail this runs from the trail callback, so the action ends after the hits
            // land; without a trail OnAfterEnter has already ended it.
            if (IsPlayingBezierPathEffect.Value)
            {
                OnFinishedEvent();
            }
        }
    }
}
