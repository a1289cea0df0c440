using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The rewards gathered in the battle and their counters on the "Rewards" object. The totals are
    /// static, so they outlive the battle scene for the recovery data and the result; a new battle
    /// scene starts them again. A killed monster adds its drop, gold and experience at once; the
    /// counters move when the drop is shown (gold) and when a chest is picked up (loot).
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/RewardsComponent")]
    public class RewardsComponent : MonoBehaviour
    {
        public static List<DifficultyDropMapSchema> DropList = new List<DifficultyDropMapSchema>();

        public static int Gold = 0;

        public static int EarnedExperience = 0;

        public static int DropCount
        {
            get { return null != DropList ? DropList.Count : 0; }
        }

        [SerializeField]
        protected Text m_GoldText;

        [SerializeField]
        protected Text m_LootText;

        protected int m_ShownGold = 0;

        protected int m_ShownLoot = 0;

        private static RewardsComponent m_Current;

        void Awake()
        {
            m_Current = this;
            DropList = new List<DifficultyDropMapSchema>();
            Gold = 0;
            EarnedExperience = 0;
            ShowCounters();
        }

        void OnDestroy()
        {
            if (m_Current == this)
            {
                m_Current = null;
            }
        }

        /// <summary>
        /// Adds what a killed monster gives at the difficulty: its drop (one with an item), its
        /// gold scaled by the level bonus and the team's coin rate, e.g. 10 x 1.5 x 1.2 = 18, and
        /// its experience scaled by the team's experience rate.
        /// </summary>
        public static void AddMonsterReward(MonsterInfo monsterInfo, int difficulty)
        {
            if (null == monsterInfo)
            {
                return;
            }

            if (monsterInfo.HasDrop(difficulty))
            {
                DropList.Add(monsterInfo.GetDrop(difficulty));
            }

            float coinRate = 1f;
            float experienceRate = 1f;
            if (null != HeroTeamComponent.Current)
            {
                coinRate = HeroTeamComponent.Current.CoinDropRate;
                experienceRate = HeroTeamComponent.Current.ExperienceRate;
            }
            // The same rounding as the shown gold drop, so the total matches the counter.
            Gold += Mathf.Max(0, Mathf.RoundToInt(monsterInfo.GetDropGold(difficulty) * LevelSystem.Instance.BonusRate * coinRate + 0.001f));
            EarnedExperience += Mathf.Max(0, Mathf.RoundToInt(monsterInfo.GetGiveExp(difficulty) * experienceRate));
        }

        /// <summary>
        /// Puts back rewards saved before the battle was interrupted; the counters show them.
        /// </summary>
        public static void SetupRewards(List<DifficultyDropMapSchema> dropList, int gold, int experience)
        {
            DropList = null != dropList ? new List<DifficultyDropMapSchema>(dropList) : new List<DifficultyDropMapSchema>();
            Gold = gold;
            EarnedExperience = experience;
            if (null != m_Current)
            {
                m_Current.m_ShownGold = Gold;
                m_Current.m_ShownLoot = DropCount;
                m_Current.ShowCounters();
            }
        }

        /// <summary>
        /// Counts picked up chests on the loot counter.
        /// </summary>
        public static void UpdateLootUI(int count)
        {
            if (null != m_Current)
            {
                m_Current.m_ShownLoot += count;
                m_Current.ShowCounters();
            }
        }

        /// <summary>
        /// Adds shown gold to the gold counter.
        /// </summary>
        public static void UpdateGoldUI(int gold)
        {
            if (null != m_Current)
            {
                m_Current.m_ShownGold += gold;
                m_Current.ShowCounters();
            }
        }

        protected void ShowCounters()
        {
            if (null != m_GoldText)
            {
                m_GoldText.text = m_ShownGold.ToString();
            }
            if (null != m_LootText)
            {
                m_LootText.text = m_ShownLoot.ToString();
            }
        }
    }
}
