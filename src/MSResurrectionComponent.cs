/*
 * Revives inactive monsters. SetTarget asks the current monster team for m_Count inactive monsters
 * and stores them in m_TargetList with type CustomMonsters. It also builds a comma-separated
 * string of their team indices. SetEffectVariables hands that string to the effect FSM, so it
 * relies on SetTarget having run first. CastSkill passes a target to ResurrectMonster.Apply.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 復活怪物 (只能復活死掉的怪物)
    /// </summary>
    public class MSResurrectionComponent : MonsterSkillCastComponent
    {
        /// <summary>
        /// Index 2: how many inactive monsters are raised, picked at random.
        /// </summary>
        protected int m_Count;

        /// <summary>
        /// Team indices of the chosen monsters joined with a comma and space; null until a
        /// SetTarget call receives a list.
        /// </summary>
        protected string m_IndexList;

        public MSResurrectionComponent() : base()
        {
        }

        /// <summary>
        /// 分析技能參數
        /// </summary>
        public override void ParseSkillParameters()
        {
            if (m_ParameterParser != null)
            {
                m_Count = m_ParameterParser.GetInt(2);
            }
        }

        /// <summary>
        /// 設定目標
        /// </summary>
        public override void SetTarget()
        {
            m_Target = null;
            // A target list is used here instead of a single object, so m_Target is cleared.
            m_TargetTypeObject = TargetType.CustomMonsters;

            if (MonsterTeamComponent.Current != null)
            {
                // m_TargetList is replaced even when the call returns null; only the index string
                // survives in that case.
                m_TargetList = MonsterTeamComponent.Current.GetInactiveMonstersByCount(m_Count);

                if (m_TargetList != null)
                {
                    // The list is rebuilt on each targeting pass. If GetInactiveMonstersByCount
                    // returns null, the old string is kept.
                    m_IndexList = string.Empty;
                    for (int i = 0; i < m_TargetList.Count; i++)
                    {
                        // Only the first entry has no leading separator, so indices 2 and 5 build
                        // "2, 5".
                        if (i == 0)
                        {
                            m_IndexList += string.Format("{0}", MonsterTeamComponent.Current.GetMonsterIndex(m_TargetList[i]));
                        }
                        else
                        {
                            m_IndexList += string.Format(", {0}", MonsterTeamComponent.Current.GetMonsterIndex(m_TargetList[i]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 設定特效所使用的變數
        /// </summary>
        public override bool SetEffectVariables()
        {
            base.SetEffectVariables();

            if(m_FsmIsPlayCameraEffect != null)
            {
                m_FsmIsPlayCameraEffect.Value = false;
            }

            if(m_FsmIsPlayScreenEffect != null)
            {
                m_FsmIsPlayScreenEffect.Value = false;
            }

            if(m_FsmIsPlayBezierPath != null)
            {
                m_FsmIsPlayBezierPath.Value = false;
            }

            if(m_FsmTargetObjectIndexList != null)
            {
                // Passes the string built by the most recent SetTarget that got a list.
                m_FsmTargetObjectIndexList.Value = m_IndexList;
            }

            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        public override void CastSkill(GameObject target)
        {
            // Only a non-null target is checked; the caster and the monster component are not
            // required.
            if (target != null)
            {
                ResurrectMonster.Apply(target);
            }
        }
    }
}
