/*
 * Shows the player's name, level, experience bar, three currency amounts and stamina with a
 * countdown to the next recovery. Opening the page fills everything once, and Update then polls
 * the player system every frame for stamina and recovery time. A change in stamina starts a short
 * coroutine that counts the shown number toward the new value. m_LastStamina keeps the last value
 * seen, so repeated polls with an unchanged value start nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PlayerInfoPage : UIPage
    {
        public Text m_PlayerName;
        public Image m_Gem1Icon;
        public Text m_Gem1Amount;
        public Image m_Gem2Icon;
        public Text m_Gem2Amount;
        public Image m_ExpBar;
        public Text m_ExpBarPresent;
        public Image m_Gem3Icon;
        public Text m_Gem3Amount;
        public Text m_Level;
        public Text Stamina;
        public Text StaminaTime;
        private int m_LastStamina;
        private Coroutine m_StaminaAnimation;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // Seeding the last value here means the first poll animates only if stamina changed
            // after opening.
            m_LastStamina = PlayerSystem.Instance.Stamina;
            SetStamina(string.Format("{0}/{1}", m_LastStamina, PlayerSystem.Instance.MaxStamina));
            UpdateInfo();
        }

        public void Update()
        {
            int stamina;
            float next_recovery_time;

            var result = PlayerSystem.Instance.GetStaminaAndNextRecoveryTime(out stamina, out next_recovery_time);

            // If the query fails or the time is NaN, both labels keep their previous text.
            if (result && !float.IsNaN(next_recovery_time))
            {
                if (stamina < PlayerSystem.Instance.MaxStamina)
                {
                    System.TimeSpan time_span = System.TimeSpan.FromSeconds(next_recovery_time);
                    // Only minutes and seconds are shown, so hours are dropped: 3725 seconds (1 h
                    // 2 min 5 s) displays as 2:05.
                    SetTime(string.Format("{0:D1}:{1:D2}", time_span.Minutes, time_span.Seconds));
                }
                else
                {
                    // At full stamina there is no countdown, so the label is cleared.
                    SetTime(string.Empty);
                }

                SetStamina(stamina, PlayerSystem.Instance.MaxStamina);
            }
        }

        public void UpdateInfo()
        {
            var player_info = PlayerSystem.Instance.PlayerInfo;
            if (null != player_info)
            {
                SetPlayerName(player_info.Name);

                ConfigContent.PlayerProperty current_player_property = ContentManager.Instance.GetPlayerProperty(player_info.Level);

                if (null != current_player_property)
                {
                    // Experience is a running total, so subtracting the level's totalExp gives the
                    // progress within the level. For example, a total of 1250 with totalExp 1000
                    // and needExp 500 gives 250 earned and 250 remaining.
                    uint current_player_exp = player_info.Experience - (uint)current_player_property.totalExp;
                    uint current_player_exp_next = (uint)current_player_property.needExp - current_player_exp;

                    SetExp(current_player_exp, current_player_exp_next);
                }

                SetLevel(player_info.Level);
            }

            SetGem2Amount(BagSystem.Instance.BagInfoObject.Soul);
            SetGem3Amount(BagSystem.Instance.BagInfoObject.Crystal);
            SetGem1Amount(BagSystem.Instance.BagInfoObject.Gold);
        }

        public void SetGem1Amount(uint amount)
        {
            m_Gem1Amount.text = amount.ToString();
        }

        public void SetGem2Amount(uint amount)
        {
            m_Gem2Amount.text = amount.ToString();
        }

        public void SetGem3Amount(uint amount)
        {
            m_Gem3Amount.text = amount.ToString();
        }

        public void SetPlayerName(string name)
        {
            m_PlayerName.text = name;
        }

        public void SetLevel(int level)
        {
            m_Level.text = level.ToString();
        }

        public void SetExp(uint exp, uint next)
        {
            uint total = exp + next;
            if (total > 0)
            {
                // The percentage is truncated to a whole number before both uses, so the bar and
                // the label agree. For example, 250 of 750 gives 33, which is a fill of 0.33 and
                // the text 33%.
                m_ExpBar.fillAmount = (float)((int)(exp * 100 / total)) / 100;
                m_ExpBarPresent.text = string.Format("{0}%", ((int)(exp * 100 / total)).ToString());
            }
            else
            {
                m_ExpBar.fillAmount = 0;
                m_ExpBarPresent.text = string.Format("0%");
            }
        }

        public override void SwitchPage(string PageID)
        {
            base.SwitchPage(PageID);
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f);
        }

        public void SetStamina(int stamina, int totalStamina)
        {
            if (m_LastStamina != stamina)
            {
                // Any running animation is stopped first so only one coroutine writes the label.
                // The new one starts from the last stored value, not from the number currently on
                // screen.
                if (null != m_StaminaAnimation)
                    StopCoroutine(m_StaminaAnimation);
                m_StaminaAnimation = StartCoroutine(AnimateStamina(m_LastStamina, stamina, totalStamina, 0.3f));
            }
            m_LastStamina = stamina;
        }

        public IEnumerator AnimateStamina(int last, int current, int total, float time)
        {
            float progress = 0;
            // Each frame's value is floored, so counting from 5 to 8 shows 5, 6 and 7 along the
            // way. The line after the loop then writes the exact target.
            while (progress <= time)
            {
                float current_value = last + (current - last) * progress / time;
                progress += Time.deltaTime;

                SetStamina(string.Format("{0}/{1}", (int)Mathf.Floor(current_value), total));
                yield return null;
            }

            Debug.Log("TIME_TIME_TIME_TIME_TIME - after animation : " + current + " / " + total);
            SetStamina(string.Format("{0}/{1}", current, total));
        }

        private void SetStamina(string textValue)
        {
            Stamina.text = textValue;
        }

        private void SetTime(string time)
        {
            if (null != StaminaTime)
            {
                StaminaTime.text = time;
            }
        }
    }
}
