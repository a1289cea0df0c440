/*
 * Animates a reward screen shown after a level. Start takes the player's level, experience and
 * gold as the starting point. It lowers the gold by the level principal when the game data flag is
 * false and draws the stats at that point. Callers then show the gained amounts and run the
 * experience and gold animations, each with a callback run at its end. The experience animation
 * fills the bar and plays a level-up step each time the bar overflows, moving on to the next
 * level's requirement and showing stat gains measured from the starting level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{
    public class PlayerRewards : MonoBehaviour
    {
        public Text PlayerLevel;

        public Text ReceiveExp;
        public Image ExpBar;

        public Text ReceiveGold;
        public Text GoldAmount;
        public Text TeamCost;
        public Text TeamCostAdded;
        public Text Stamina;
        public Text StaminaAdded;
        public Text FriendSlots;
        public Text FriendSlotsAdded;

        public Animator LevelUpEffect;

        private int m_PlayerLevel;
        private PlayerInfo m_LastPlayerInfo;
        private uint m_LastGold;
        private uint m_LevelGold;

        ConfigContent.PlayerProperty GetPlayerProperty(int level)
        {
            return ContentManager.Instance.GetPlayerProperty(level);
        }

        void Start()
        {
            m_LastPlayerInfo = new PlayerInfo(PlayerSystem.Instance.PlayerInfo);
            m_LastGold = BagSystem.Instance.Gold;
            // With no game data the reward is zero, so the gold animation leaves the amount
            // unchanged.
            m_LevelGold = GameRecoveryManager.Instance.GameData != null ? (uint)GameRecoveryManager.Instance.GameData.DropGoldAmount : 0;
            if (null != GameRecoveryManager.Instance.GameData && !GameRecoveryManager.Instance.GameData.HasMinusedPrincipal)
            {
                // The value is unsigned, so the bag gold must be at least the principal for this
                // to give the expected start.
                m_LastGold -= (uint)GameRecoveryManager.Instance.GameData.LevelPrincipal;
            }
            
            m_PlayerLevel = PlayerSystem.Instance.PlayerInfo.Level;

            ReceiveExp.text = string.Empty;
            ReceiveGold.text = string.Empty;

            PlayerLevel.text = m_PlayerLevel.ToString();

            ConfigContent.PlayerProperty player_property = GetPlayerProperty(m_LastPlayerInfo.Level);

            if (null != player_property)
            {
                // Progress within the starting level: for example, 1250 − 1000 = 250 of a needExp
                // of 500 draws a half-full bar.
                int fromExp = (int)m_LastPlayerInfo.Experience - player_property.totalExp;
                // set last exp
                ExpBar.fillAmount = (float)fromExp / (float)player_property.needExp;

                GoldAmount.text = m_LastGold.ToString();

                TeamCost.text = m_LastPlayerInfo.Cost.ToString();

                Stamina.text = m_LastPlayerInfo.MaxStamina.ToString();

                FriendSlots.text = player_property.friendSlot.ToString();

                // The stat gain labels stay hidden until the first level-up shows them.
                EnableAddedOnValue(false);
            }
        }

        public void ShowReceiveExp(int exp)
        {
            ReceiveExp.text = string.Format("+{0}", exp);
        }

        /// <summary>
        /// friendReward is unused; the amount is the level's drop gold, or zero with no game data,
        /// kept from Start: the exit reply clears the saved level before the gold is shown.
        /// </summary>
        uint GetLevelGoldReward(int friendReward)
        {
            return m_LevelGold;
        }

        uint GetGoldWithoutFriendReward(int friendReward) 
        {
            return m_LastGold + GetLevelGoldReward(friendReward);
        }

        public void ShowReceiveGold(int friendReward)
        {
            uint gold = GetLevelGoldReward(friendReward);

            if (gold > 0)
            {
                ReceiveGold.text = string.Format("+{0}", gold);
            }
            else
            {
                ReceiveGold.text = string.Empty;
            }
        }

        public void PlayExpAnimation(int exp, float time, System.Action callback)
        {
            StartCoroutine(PlayGainedExpAnimation(exp, time, callback));
        }

        public void PlayGoldAnimation(int friendReward, float time, System.Action callback)
        {
            StartCoroutine(PlayReceiveGoldAnimation(friendReward, time, callback));
        }

        IEnumerator PlayGainedExpAnimation(int exp, float expBarAnimationTime, System.Action callback)
        {
            ConfigContent.PlayerProperty player_property = GetPlayerProperty(m_PlayerLevel);

            int from_exp = (int)m_LastPlayerInfo.Experience - player_property.totalExp;
            int to_exp = from_exp + exp;
            
            // Each pass completes the bar, carries the overflow and levels up. For example, with
            // needExp 500, a start of 400 and a gain of 300, the target is 700. The bar fills
            // 400→500, the target drops to 200 and the level rises. The loop then tests 200
            // against the next level's needExp.
            while (to_exp >= player_property.needExp)
            {
                float ratio = (float)from_exp / (float)player_property.needExp;
                // Scaling the time by the unfilled share keeps the fill speed the same whatever
                // the starting point; from 400 of 500 the fill takes 20% of the time.
                yield return StartCoroutine(AnimateByTime(from_exp, player_property.needExp, player_property.needExp, expBarAnimationTime * (1.0f - ratio), SetExpBar));

                to_exp -= player_property.needExp;
                from_exp = 0;

                yield return StartCoroutine(AnimateLevelUp());
                // AnimateLevelUp has advanced m_PlayerLevel, so this fetches the next level's
                // requirement. Without a LevelUpEffect the level does not advance and the same
                // requirement is used again.
                player_property = GetPlayerProperty(m_PlayerLevel);
            }

            yield return StartCoroutine(AnimateByTime(from_exp, to_exp, player_property.needExp, expBarAnimationTime, SetExpBar));

            if (null != callback)
            {
                callback();
            }
        }

        private void SetExpBar(float ratio, int total)
        {
            ExpBar.fillAmount = ratio;
        }

        /// <summary>
        /// Interpolates from one value to the other, passing each step as a share of total, and
        /// always ends with the exact final share. Equal endpoints skip straight to that final
        /// call.
        /// </summary>
        IEnumerator AnimateByTime(int from, int to, int total, float time, System.Action<float, int> callback)
        {
            if (null != callback)
            {
                float alpha = 0;
                if (from != to)
                {
                    while (alpha < 1.0f)
                    {
                        float value = total == 0 ? 0 : (from * (1.0f - alpha) + to * alpha) / total;
                        callback(value, total);
                        // Alpha grows by each frame's share of the duration, so the loop lasts
                        // about that many seconds at any frame rate.
                        alpha += Time.deltaTime / time;
                        yield return 0;
                    }
                }

                callback((float)to / (float)total, total);
            }
        }

        public IEnumerator AnimateLevelUp()
        {
            if (null != LevelUpEffect)
            {
                LevelUpEffect.gameObject.SetActive(true);
                LevelUpEffect.Play("LevelUp");
                // One frame passes after the effect starts, and only then do the level and its
                // labels change.
                yield return 0;

                m_PlayerLevel++;
                PlayerLevel.text = m_PlayerLevel.ToString();
                // Gains are measured from the starting level, not the previous one, so after two
                // level-ups the labels show the combined increase.
                UpdateAddedOnUI();
                EnableAddedOnValue(true);

                ConfigContent.PlayerProperty current_property = 
                    GetPlayerProperty(m_PlayerLevel);
                SetExpBar(0.0f, current_property.needExp);

                AudioManager.Instance.PlaySound(AudioManager.EventType.LevelUp, 1.0f);
            }
        }

        IEnumerator PlayReceiveGoldAnimation(int friendReward, float time, System.Action callback)
        {
            int from = (int)m_LastGold;
            // The target is the starting gold plus the cached drop gold; friendReward does not
            // change it.
            int to = (int)GetGoldWithoutFriendReward(friendReward);
            if (from != to)
            {
                // Passing the target as total makes each step a share that SetGoldAmount
                // multiplies back into an amount. For example, going from 100 to 200, the halfway
                // step is 150/200 = 0.75, which displays as 150.
                yield return StartCoroutine(AnimateByTime(from, to, to, time,
                    SetGoldAmount));
            }

            if (null != callback)
            {
                callback();
            }
        }

        private void SetGoldAmount(float ratio, int total)
        {
            GoldAmount.text = ((int)(ratio * total)).ToString();
        }

        private void UpdateAddedOnUI()
        {
            ConfigContent.PlayerProperty last_property = GetPlayerProperty(m_LastPlayerInfo.Level);
            ConfigContent.PlayerProperty current_property = GetPlayerProperty(m_PlayerLevel);

            int added_value = current_property.teamCost - last_property.teamCost;
            // Only a positive gain gets a label; a zero gain or a drop leaves the label empty.
            TeamCostAdded.text = added_value > 0 ? "+ " + added_value.ToString() : string.Empty;

            added_value = current_property.stamina - last_property.stamina;
            StaminaAdded.text = added_value > 0 ? "+ " + added_value.ToString() : string.Empty;

            added_value = current_property.friendSlot - last_property.friendSlot;
            FriendSlotsAdded.text = added_value > 0 ? "+ " + added_value.ToString() : string.Empty;
        }

        private void EnableAddedOnValue(bool enable)
        {
            TeamCostAdded.gameObject.SetActive(enable);
            StaminaAdded.gameObject.SetActive(enable);
            FriendSlotsAdded.gameObject.SetActive(enable);
        }
    }
}
