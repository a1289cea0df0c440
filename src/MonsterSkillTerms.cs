/*
 * Holds one monster skill pool entry: an HP window, a per-turn count, a trigger chance and the
 * list of MonsterSkillInfo objects it can use. The two table constructors fill it from
 * UnitProperty or EnemyProperty skill pool rows and wrap each skill row in a
 * MonsterSkillInfo.InfoData. The copy constructor and Clone produce a new term whose list holds
 * the same skill objects. Callers read skills by index through SkillInfoCount and GetSkillInfo,
 * and SetupSkillStartRatio passes one ratio down to every skill.
 */
using System.Collections.Generic;
using static GalriVo.Inverse.LevelContent;
using static GalriVo.Inverse.UnitContent;
using UnityEngine;

// -------------------------------------------------------
// 每回合召喚數量與條件
// -------------------------------------------------------
//      HP 最高最低
//      CallingCount 一回合呼叫 n 位怪物
// -------------------------------------------------------
namespace GalriVo.Inverse
{
    // 怪物技能 - 回合條件
    // MonsterSkillTerms
    public partial class MonsterSkillTerms
    {
        public string Name;                                 // 名稱
        /// <summary>
        /// The defaults of 100 for HpRangeMax and Probability apply only to terms built with the
        /// parameterless constructor or copied from one; the table constructors overwrite them.
        /// </summary>
        public float HpRangeMax = 100.0f;					// 怪物血量少於此值時
        public float HpRangeMin;                            // 怪物血量高於此值時
        public int CallingCounts;                           // 一回合呼叫幾位怪物
        public float Probability = 100.0f;					// 觸發機率(%	

        public List<MonsterSkillInfo> SkillInfoList;        // 召喚的技能列表

        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        // 建構
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        public MonsterSkillTerms()
        {
            SkillInfoList = new List<MonsterSkillInfo>();       
        }

        // 以關卡表建構
        // 怪物技能 - 回合條件
        public MonsterSkillTerms(int index, UnitProperty.SkillPoolProperty skillPoolProperty)
        {
            // When skillPoolProperty is null every field keeps its default and SkillInfoList stays
            // null, so AddSkillInfo does nothing and SkillInfoCount and GetSkillInfo report 0 and
            // null.
            if (null != skillPoolProperty)
            {
                SkillInfoList = new List<MonsterSkillInfo>();

                // Name is only the pool's index as text, e.g. index 3 gives "3".
                this.Name = index.ToString();
                this.Probability = skillPoolProperty.chance;
                this.CallingCounts = skillPoolProperty.count;
                this.HpRangeMax = skillPoolProperty.maxHP;
                this.HpRangeMin = skillPoolProperty.minHP;

                // Skills are added in table order, so GetSkillInfo(0) returns the first row of
                // skillList.
                foreach (UnitProperty.SkillPoolProperty.SkillProperty skillProperty in skillPoolProperty.skillList)
                {
                    this.AddSkillInfo(new MonsterSkillInfo(new MonsterSkillInfo.InfoData(skillProperty)));
                }
            }
        }

        // 以關卡表建構
        // 怪物技能 - 回合條件
        public MonsterSkillTerms(int index, EnemyProperty.SkillPoolProperty skillPoolProperty)
        {
            if (null != skillPoolProperty)
            {
                SkillInfoList = new List<MonsterSkillInfo>();

                this.Name = index.ToString();
                this.Probability = skillPoolProperty.chance;
                this.CallingCounts = skillPoolProperty.count;
                this.HpRangeMax = skillPoolProperty.maxHP;
                this.HpRangeMin = skillPoolProperty.minHP;

                foreach (EnemyProperty.SkillPoolProperty.SkillProperty skillProperty in skillPoolProperty.skillList)
                {
                    this.AddSkillInfo(new MonsterSkillInfo(new MonsterSkillInfo.InfoData(skillProperty)));
                }
            }
        }

        // 傳入副本
        // 怪物技能 - 回合條件
        public MonsterSkillTerms(MonsterSkillTerms rhs)
        {
            this.Name = rhs.Name;

            this.HpRangeMin = rhs.HpRangeMin;
            this.HpRangeMax = rhs.HpRangeMax;

            this.CallingCounts = rhs.CallingCounts;
            this.Probability = rhs.Probability;

            // The list itself is new, so adding entries to the copy leaves rhs's list unchanged,
            // but the MonsterSkillInfo objects are shared, so a change made to one skill through
            // either term is seen by both.
            this.SkillInfoList = new List<MonsterSkillInfo>();

            // 副本技能物件
            if (null != rhs.SkillInfoList &&
                0 < rhs.SkillInfoList.Count)
            {
                foreach (MonsterSkillInfo skillInfo in rhs.SkillInfoList)
                {
                    this.SkillInfoList.Add(skillInfo);
                }
            }
        }
    }

    // 怪物技能 - 回合條件 - 召喚 入口
    public partial class MonsterSkillTerms
    {
        // +++++++++++++++++++++++++++++++++++++++++++++++++
        // 取得該回合技能列表
        // +++++++++++++++++++++++++++++++++++++++++++++++++
        // 獲取技能物件數量
        public int SkillInfoCount
        {
            get
            {
                // Returns 0 when the list is null, as happens after a table constructor gets a
                // null pool.
                if (null != SkillInfoList)
                {
                    return SkillInfoList.Count;
                }

                return 0;
            }
        }

        // 取得技能列表
        public MonsterSkillInfo GetSkillInfo(int index)
        {
            if (null != this.SkillInfoList)
            {
                // A negative or out-of-range index gives null instead of throwing.
                if (0 <= index && index < SkillInfoList.Count)
                {
                    return SkillInfoList[index];
                }
            }

            return null;
        }
        // +++++++++++++++++++++++++++++++++++++++++++++++++

        // 加入技能到列表中
        public void AddSkillInfo(MonsterSkillInfo skill_info)
        {
            if (null != SkillInfoList)
            {
                SkillInfoList.Add(skill_info);
            }
        }

        // 複製物件
        public MonsterSkillTerms Clone()
        {
            // Goes through the copy constructor, so the clone's list is new but its skills are
            // shared with this term.
            return new MonsterSkillTerms(this);
        }

        // 技能觸發 情況
        public void SetupSkillStartRatio(float ratio)
        {
            // Forwards the same ratio to each skill in list order; the list must be non-null here.
            foreach (MonsterSkillInfo skill_info in this.SkillInfoList)
            {
                skill_info.SetupSkillStartRatio(ratio);
            }
        }
    }
}
