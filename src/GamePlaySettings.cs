using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The battle's switches and the per-frame time steps of its clocks. The monster and hero ATB,
    /// the gem cooldowns and the buff timers read their step here, so a pause flag stops the
    /// matching clock by handing out a step of 0. The FSM actions SetGameSetting and
    /// SetGroupGameSetting write the flags; GetGameSetting reads them.
    /// </summary>
    public class GamePlaySettings
    {
        private static GamePlaySettings m_Instance;

        public static GamePlaySettings Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new GamePlaySettings();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Stops every battle clock: ATB, gem cooldowns and buff timers.
        /// </summary>
        public bool IsGamePaused = false;

        /// <summary>
        /// Stops both sides' ATB (PauseATB, ResumeATB), apart from each side's own pause below:
        /// the wheel holds the ATB until the player turns it, whatever pause a tutorial has set.
        /// </summary>
        public bool IsATBPaused { get; private set; }

        public bool IsMonsterATBPaused = false;

        public bool IsHeroATBPaused = false;

        public bool IsGemCDPaused = false;

        /// <summary>
        /// Whether a tap on a monster may choose it as the heroes' target.
        /// </summary>
        public bool IsTargetEnabled = true;

        public bool IsTeamSkillEnabled = true;

        public bool IsWheelRotationEnabled = true;

        /// <summary>
        /// While set, the monsters' ATB does not grow with time; a script moves it instead.
        /// </summary>
        public bool IsManuallyUpdateMonsterATB = false;

        /// <summary>
        /// While set, the wheel trigger does not fill with time; a script moves it instead.
        /// </summary>
        public bool IsManuallyUpdateHeroATB = false;

        /// <summary>
        /// While set, a full wheel trigger does not fire the ability by itself.
        /// </summary>
        public bool IsManuallyAbilityTrigger = false;

        public bool CanMonsterAttackInAllCondition = false;

        public bool CanHeroUseAbilityInMostCondition = false;

        /// <summary>
        /// Pause and Resume nest: the flags saved by the first Pause come back with the last
        /// Resume.
        /// </summary>
        private int m_PauseCount = 0;
        private bool m_SavedIsGamePaused;
        private bool m_SavedIsATBPaused;
        private bool m_SavedIsMonsterATBPaused;
        private bool m_SavedIsHeroATBPaused;
        private bool m_SavedIsGemCDPaused;

        private GamePlaySettings()
        {
        }

        public float GetMonsterATBDeltaTime()
        {
            if (IsGamePaused || IsATBPaused || IsMonsterATBPaused || IsManuallyUpdateMonsterATB)
            {
                return 0f;
            }
            return Time.deltaTime;
        }

        public float GetHeroATBDeltaTime()
        {
            if (IsGamePaused || IsATBPaused || IsHeroATBPaused || IsManuallyUpdateHeroATB)
            {
                return 0f;
            }
            return Time.deltaTime;
        }

        public float GetGemCDDeltaTime()
        {
            if (IsGamePaused || IsGemCDPaused)
            {
                return 0f;
            }
            return Time.deltaTime;
        }

        public float GetBuffDebuffDeltaTime()
        {
            if (IsGamePaused)
            {
                return 0f;
            }
            return Time.deltaTime;
        }

        public void PauseATB()
        {
            IsATBPaused = true;
        }

        public void ResumeATB()
        {
            IsATBPaused = false;
        }

        /// <summary>
        /// Stops every clock, for a menu shown over the battle.
        /// </summary>
        public void Pause()
        {
            if (0 == m_PauseCount)
            {
                m_SavedIsGamePaused = IsGamePaused;
                m_SavedIsATBPaused = IsATBPaused;
                m_SavedIsMonsterATBPaused = IsMonsterATBPaused;
                m_SavedIsHeroATBPaused = IsHeroATBPaused;
                m_SavedIsGemCDPaused = IsGemCDPaused;
            }
            ++m_PauseCount;

            IsGamePaused = true;
            PauseATB();
            IsGemCDPaused = true;
        }

        /// <summary>
        /// Undoes one Pause; the last one puts back the flags as they were before the first.
        /// </summary>
        public void Resume()
        {
            if (m_PauseCount <= 0)
            {
                return;
            }
            --m_PauseCount;
            if (0 == m_PauseCount)
            {
                IsGamePaused = m_SavedIsGamePaused;
                IsATBPaused = m_SavedIsATBPaused;
                IsMonsterATBPaused = m_SavedIsMonsterATBPaused;
                IsHeroATBPaused = m_SavedIsHeroATBPaused;
                IsGemCDPaused = m_SavedIsGemCDPaused;
            }
        }

        /// <summary>
        /// Back to the defaults of a new battle.
        /// </summary>
        public void Reset()
        {
            m_PauseCount = 0;
            IsGamePaused = false;
            IsATBPaused = false;
            IsMonsterATBPaused = false;
            IsHeroATBPaused = false;
            IsGemCDPaused = false;
            IsTargetEnabled = true;
            IsTeamSkillEnabled = true;
            IsWheelRotationEnabled = true;
            IsManuallyUpdateMonsterATB = false;
            IsManuallyUpdateHeroATB = false;
            IsManuallyAbilityTrigger = false;
            CanMonsterAttackInAllCondition = false;
            CanHeroUseAbilityInMostCondition = false;
        }
    }
}
