/*
 * Fills the continue dialog for dynamic difficulty. Start writes the current and next difficulty,
 * a rank-drop flag, the coin principal after continue deductions, the gained drops and gold, and a
 * localized message with the crystal count. It then plays the intro animation with the Yes and No
 * buttons locked, unless SetAnimationToEnd already ran. Either OnAnimationFinished or
 * SetAnimationToEnd unlocks the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Handle content group of dynamic continue.
    /// </summary>
    public class DynamicContinueContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Text m_CurrentDifficultyText = null;
        [SerializeField]
        protected Text m_NextDifficultyText = null;

        [SerializeField]
        protected Text m_RankDropMessageText = null;
        [SerializeField]
        protected Text m_CurrentPrincipalText = null;
        [SerializeField]
        protected Text m_DecreasedPrincipalText = null;
        [SerializeField]
        protected Text m_GainedRewardsText = null;
        [SerializeField]
        protected Text m_GainedGoldText = null;
        [SerializeField]
        protected Text m_ContentText = null;
        [SerializeField]
        protected Animator m_Animator = null;

        protected Button m_YesButton = null;
        protected Button m_NoButton = null;

        // Next difficulty value
        private float m_NextDifficulty = 0;

        /// <summary>
        /// SetAnimationToEnd sets this; when it is already true at Start, Start leaves the animator
        /// and buttons alone.
        /// </summary>
        private bool m_IsAnimationEnd = false;

        public void Start()
        {
            if (null != m_CurrentDifficultyText)
            {
                m_CurrentDifficultyText.text = string.Format("{0:0.0}", LevelSystem.Instance.Difficulty);
            }

            if (null != m_NextDifficultyText)
            {
                // This is computed only when the next-difficulty text exists, so otherwise
                // m_NextDifficulty is still 0 when the rank check below reads it. The value shown
                // is clamped to at least 1.
                m_NextDifficulty = GetNextDifficulty(LevelSystem.Instance.Difficulty);
                m_NextDifficultyText.text = string.Format("{0:0.0}", Mathf.Max(1.0f, m_NextDifficulty));
            }

            if (null != m_RankDropMessageText)
            {
                // A rank drop means the whole-number part falls: 3.4 to 2.9 gives 3 - 2 = 1 and
                // shows the message, while 3.9 to 3.1 gives 0 and hides it.
                bool is_rank_dropped = (Mathf.FloorToInt(LevelSystem.Instance.Difficulty) -
                    Mathf.FloorToInt(m_NextDifficulty)) > 0;
                m_RankDropMessageText.enabled = is_rank_dropped;
            }

            if (null != m_CurrentPrincipalText)
            {
                // Fixed to 0 after more than three continues
                if (LevelSystem.Instance.ContinueCount > 3)
                {
                    m_CurrentPrincipalText.text = "0";
                }
                else
                {
                    // The rate is a percent taken once per continue: Principal 1000, rate 10 and
                    // two continues give 1000 - 10 * 1000 * 2 * 0.01 = 800.
                    m_CurrentPrincipalText.text =
                        Mathf.RoundToInt(LevelSystem.Instance.Principal -
                        LevelSystem.Instance.LevelContinueDecreaseCoinRate * LevelSystem.Instance.Principal *
                            LevelSystem.Instance.ContinueCount * 0.01f).ToString();
                }
            }
            if (null != m_DecreasedPrincipalText)
            {
                if (LevelSystem.Instance.ContinueCount > 3)
                {
                    m_DecreasedPrincipalText.text = "0";
                }
                else
                {
                    // Shows the deduction for a single continue as a negative number, so rate 10
                    // on 1000 gives -100.
                    m_DecreasedPrincipalText.text = Mathf.RoundToInt(-LevelSystem.Instance.LevelContinueDecreaseCoinRate * LevelSystem.Instance.Principal *
                        0.01f).ToString();
                }
            }

            // Set gained rewards and gold
            GameObject rewards = GameObject.Find("Rewards");
            if (null != rewards)
            {
                RewardsComponent rewards_component = rewards.GetComponent<RewardsComponent>();
                if (null != rewards_component)
                {
                    if (null != m_GainedRewardsText)
                    {
                        m_GainedRewardsText.text = RewardsComponent.DropCount.ToString();
                    }

                    if (null != m_GainedGoldText)
                    {
                        m_GainedGoldText.text = RewardsComponent.Gold.ToString();
                    }
                }
            }

            if (null != m_ContentText)
            {
                string message = SSLocalization.Instance.GetString("id_game_play_continue_content");
                if (!string.IsNullOrEmpty(message))
                {
                    // The crystal count, truncated to int, fills the first placeholder; a missing
                    // or empty localized string leaves the text unchanged.
                    m_ContentText.text = string.Format(message, (int)BagSystem.Instance.Crystal);
                }
            }

            if (!m_IsAnimationEnd)
            {
                if (null != m_Animator)
                {
                    m_Animator.enabled = true;
                }

                // The buttons stay locked until OnAnimationFinished or SetAnimationToEnd runs.
                SetButtonsInteractable(false);
            }
        }

        public void OnAnimationFinished()
        {
            SetButtonsInteractable(true);
        }

        /// <summary>
        /// Skips the intro by stopping the animator, hiding the current difficulty, showing the
        /// next one and unlocking the buttons. The flag stops a later Start from restarting the
        /// animation.
        /// </summary>
        public void SetAnimationToEnd()
        {
            m_IsAnimationEnd = true;

            if (null != m_Animator)
            {
                m_Animator.enabled = false;
            }

            if (null != m_CurrentDifficultyText)
            {
                m_CurrentDifficultyText.enabled = false;
            }

            if (null != m_NextDifficultyText)
            {
                m_NextDifficultyText.enabled = true;
            }

            SetButtonsInteractable(true);
        }

        /// <summary>
        /// Steps down by the configured decrease, recursing on the lowered value, until its floor
        /// names an enabled level. With a decrease of 1 from 4.5, the value 3.5 floors to 3; if
        /// level 3 is disabled, it tries 2.5, which floors to 2. Below 1 it returns 1 if level 1 is
        /// enabled, and otherwise the level system's current difficulty.
        /// </summary>
        protected float GetNextDifficulty(float currentDifficulty)
        {
            float decrease_difficulty = currentDifficulty - LevelSystem.Instance.LevelContinueDecreaseDifficultyValue;
            int final_level_difficulty = Mathf.FloorToInt(decrease_difficulty);

            if (final_level_difficulty < 1)
            {
                return LevelSystem.Instance.IsLevelDifficultyEnabled(1) ?
                    1 : LevelSystem.Instance.Difficulty;
            }

            return LevelSystem.Instance.IsLevelDifficultyEnabled(final_level_difficulty) ?
                decrease_difficulty : GetNextDifficulty(decrease_difficulty);
        }

        protected void SetButtonsInteractable(bool interactable)
        {
            // The buttons are found by full scene path on each call and cached in fields, so a
            // failed lookup still updates the button cached earlier.
            GameObject yes_button = GameObject.Find("MessageBoxCanvas/ContinueMessageBox/TouchPanel/LayoutPanel/YesButton");
            if (null != yes_button)
            {
                m_YesButton = yes_button.GetComponent<Button>();
            }
            GameObject no_button = GameObject.Find("MessageBoxCanvas/ContinueMessageBox/TouchPanel/LayoutPanel/NoButton");
            if (null != no_button)
            {
                m_NoButton = no_button.GetComponent<Button>();
            }
            if (null != m_YesButton)
            {
                m_YesButton.interactable = interactable;
            }

            if (null != m_NoButton)
            {
                m_NoButton.interactable = interactable;
            }
        }
    }
}
