/*
 * Holds one skill entry of a monster, stepping through the MonsterSkillInfo list of its
 * MonsterSkillTerms and casting the current skill. SetupSkill stores the terms and selects index
 * 0. CurrentLoopIndex, MoveOnToNextCycle and ResetSkill move the index and refresh the current
 * skill. The read-only properties answer from the current skill or the terms, falling back to
 * empty or zero when these are missing. Calling counts are tracked here and compared with the
 * limit in the terms, and Trigger casts on behalf of the parent monster's team index.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/MonsterSkillComponent")]
    public class MonsterSkillComponent : MonoBehaviour
    {
        #region internal data
        private int m_CallingCounts = 0;
        private int m_CurrentLoopIndex = 0;
        protected MonsterSkillTerms m_ClonedSkillTerms;
        private MonsterSkillInfo m_CurrentSkillInfo;
        #endregion
        #region external interfaces
        public MonsterSkillInfo CurrentSkillInfo
        {
            get { return m_CurrentSkillInfo; }
        }
        public string SkillName
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.Name;
                }

                return string.Empty;
            }
        }
        public string IconName
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.IconName;
                }

                return string.Empty;
            }
        }
        public bool isShowCastEffect
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.IsShowCastEffect;
                }
                return false;
            }
        }

        public string Description
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.Description;
                }

                return string.Empty;
            }
        }
        public float CDTime
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.CDTime;
                }

                return 0f;
            }
        }

        public bool IsMultiple
        {
            get
            {
                if (m_ClonedSkillTerms != null)
                {
                    return m_ClonedSkillTerms.SkillInfoCount > 1;
                }

                return false;
            }
        }
        public bool IsReachedLastSkill
        {
            get
            {
                if (m_ClonedSkillTerms != null)
                {
                    // For example, with 3 skills this becomes true once the index reaches 2; with
                    // a single skill it is true at index 0.
                    int i = m_ClonedSkillTerms.SkillInfoCount - 1;
                    return m_CurrentLoopIndex >= i;
                }

                return false;
            }
        }
        public float HpRangeMin
        {
            get
            {
                if (m_ClonedSkillTerms != null)
                {
                    return m_ClonedSkillTerms.HpRangeMin;
                }

                return 0f;
            }
        }
        public bool IsWinthinHealthBound(float hp)
        {
            // Both bounds are inclusive. SetupSkill must have stored terms before this is called.
            return ((hp <= m_ClonedSkillTerms.HpRangeMax) && (hp >= m_ClonedSkillTerms.HpRangeMin));
        }
        public float Probability
        {
            get
            {
                if (m_ClonedSkillTerms != null)
                {
                    return m_ClonedSkillTerms.Probability;
                }

                return 0f;
            }
        }
        public bool IsBuff
        {
            get
            {
                if (m_CurrentSkillInfo != null)
                {
                    return m_CurrentSkillInfo.IsBuff;
                }

                return false;
            }
        }
        public int CallingCounts
        {
            get
            {
                return m_CallingCounts;
            }
            set
            {
                m_CallingCounts = value;
            }
        }
        public int CurrentLoopIndex
        {
            get
            {
                return m_CurrentLoopIndex;
            }
            set
            {
                m_CurrentLoopIndex = value;
                if (m_ClonedSkillTerms != null)
                {
                    // Assigning the index through this setter also refreshes the current skill;
                    // writing m_CurrentLoopIndex directly does not.
                    m_CurrentSkillInfo = m_ClonedSkillTerms.GetSkillInfo(m_CurrentLoopIndex);
                }
            }
        }
        public bool MoveOnToNextCycle()
        {
            // The index advances even when no skill exists at the new position. A false return
            // therefore leaves the index past the end until ResetSkill or the setter changes it.
            m_CurrentSkillInfo = m_ClonedSkillTerms.GetSkillInfo(++m_CurrentLoopIndex);
            return !(null == m_CurrentSkillInfo);
        }
        public int UpdateCallingCount()
        {
            return ++m_CallingCounts;
        }
        public bool IsReachedCallingCount()
        {
            if (m_ClonedSkillTerms != null)
            {
                // A limit of 0 means there is no limit, so it is never reached. With no terms at
                // all, the limit counts as reached.
                if (m_ClonedSkillTerms.CallingCounts == 0)
                {
                    return false;
                }

                return m_ClonedSkillTerms.CallingCounts <= m_CallingCounts;
            }

            return true;
        }
        public float GetRandomStartATBValue()
        {
            if (m_CurrentSkillInfo != null)
            {
                // The random value is truncated to a whole percentage. For example,
                // RandomStartRatio 50 and a draw of 37.8 give 37, so CDTime 10 returns 3.7.
                float rate = (int)UnityEngine.Random.Range(0.0f, m_CurrentSkillInfo.RandomStartRatio);
                rate*=0.01f;
                return rate * m_CurrentSkillInfo.CDTime;
            }

            return 0f;
        }
        #endregion external interfaces
        #region MonoBehaviour functions
        private void Start()
        {
            // Disabled at Start so Unity stops calling its per-frame updates; casting goes through
            // Trigger instead.
            this.enabled = false;
        }
        #endregion

        #region internal function
        #region Fsm event callback          
        public void Trigger()
        {
            // The monster is the parent object. An index of -1 means it is not in the team, and
            // nothing is cast.
            int monsterNumber = MonsterTeamComponent.Current.GetMonsterIndex(gameObject.transform.parent.gameObject);
            if (monsterNumber != -1)
            {
                if (m_ClonedSkillTerms != null)
                {
                    if (!IsMultiple)
                    {
                        // For a single-skill entry this resets only the index; the current skill
                        // object stays as it was.
                        m_CurrentLoopIndex = 0;
                    }

                    if (m_CurrentSkillInfo != null)
                    {
                        m_CurrentSkillInfo.Cast(monsterNumber);
                    }
                }
            }
        }
        #endregion Fsm event callback
        #endregion internal function

        #region public functions
        public void ResetSkill()
        {
            if (m_ClonedSkillTerms != null)
            {
                m_CurrentLoopIndex = 0;
                m_CurrentSkillInfo = m_ClonedSkillTerms.GetSkillInfo(m_CurrentLoopIndex);
            }
        }
        public bool SetupSkill(MonsterSkillTerms skillTerms)
        {
            if (skillTerms != null)
            {
                m_ClonedSkillTerms = skillTerms;
                m_CurrentLoopIndex = 0;
                m_CurrentSkillInfo = m_ClonedSkillTerms.GetSkillInfo(m_CurrentLoopIndex);
                return true;
            }

            return false;
        }

        public BasicSkillInfo GetBasicSkillInfoByPrefabName(string prefabName)
        {
            if (!string.IsNullOrEmpty(prefabName) && m_CurrentSkillInfo != null)
            {
                // Returns the first entry whose prefab name matches exactly. It returns null for
                // an empty name, when there is no current skill, or when nothing matches.
                foreach (BasicSkillInfo combineSkillInfo in m_CurrentSkillInfo.BasicSkillInfoList)
                {
                    if (combineSkillInfo.SkillPrefabName == prefabName)
                    {
                        return combineSkillInfo;
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
