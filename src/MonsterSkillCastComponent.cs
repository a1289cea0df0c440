using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base of the monster skill casts (MS*). Parameter 0 is the skill prefab name and parameter 1
    /// the caster's index in the monster team; the skill's own arguments start at 2. Besides the
    /// trail switch it hands the FSM the camera shake and screen effect switches and the index
    /// list of custom targets (e.g. "1, 3").
    /// </summary>
    public class MonsterSkillCastComponent : BaseSkillCastComponent
    {
        protected MonsterComponent m_MonsterComponent;

        protected FsmBool m_FsmIsPlayCameraEffect;

        protected FsmBool m_FsmIsPlayScreenEffect;

        protected FsmString m_FsmTargetObjectIndexList;

        public override void Initialize()
        {
            base.Initialize();
            m_MonsterComponent = null;
            if (null != m_PlayMakerFSM)
            {
                m_FsmIsPlayCameraEffect = m_PlayMakerFSM.FsmVariables.GetFsmBool("IsPlayCameraEffect");
                m_FsmIsPlayScreenEffect = m_PlayMakerFSM.FsmVariables.GetFsmBool("IsPlayScreenEffect");
                m_FsmTargetObjectIndexList = m_PlayMakerFSM.FsmVariables.GetFsmString("TargetObjectIndexList");
            }
        }

        public override void ParseBasicParameters()
        {
            if (null != m_ParameterParser)
            {
                m_SkillPrefabName = m_ParameterParser.GetString(0);
                if (null != MonsterTeamComponent.Current)
                {
                    m_Caster = MonsterTeamComponent.Current.GetMonsterByIndex(m_ParameterParser.GetInt(1));
                }
            }
            // ApplyBuff finds a monster's skill info through the caster's current skill, which
            // this type selects.
            m_SkillType = BaseSkillCastComponent.SkillType.Monster;
            if (null != m_Caster)
            {
                m_MonsterComponent = m_Caster.GetComponent<MonsterComponent>();
            }
        }

        /// <summary>
        /// Clears the custom target list; a skill with custom targets writes its own afterwards.
        /// Monster casts do not wait for their effect.
        /// </summary>
        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();
            if (null != m_FsmTargetObjectIndexList)
            {
                m_FsmTargetObjectIndexList.Value = string.Empty;
            }
            return false;
        }
    }
}
