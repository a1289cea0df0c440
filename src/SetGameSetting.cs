/*
 * A PlayMaker state action that writes one chosen flag on the GamePlaySettings singleton from a
 * bool variable, then finishes at once. The designer picks the flag through the Setting enum.
 * OnEnter switches on it and copies IsEnabled.Value into the matching property. The ATB pause case
 * is the exception: it goes through PauseATB or ResumeATB instead of a property. None, or any
 * value the switch does not list, changes nothing but still finishes the action.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("GamePlay")]
    [Tooltip("Set GamePlay settings")]
    public class SetGameSetting : FsmStateAction
    {
        /// <summary>
        /// Defaults to None, so an action placed without choosing a setting does nothing when
        /// entered.
        /// </summary>
        public GameSetting Setting = GameSetting.None;

        public FsmBool IsEnabled;

        public enum GameSetting
        {
            None,
            IsGamePaused,
            IsATBPaused,
            IsMonsterATBPaused,
            IsHeroATBPaused,
            IsTargetEnabled,
            IsTeamSkillEnabled,
            IsWheelRotationEnabled,
            IsManuallyUpdateMonsterATB,
            IsManuallyUpdateHeroATB,
            IsManuallyAbilityTrigger,
            CanMonsterAttackInAllCondition,
            IsGemCDPaused,
            CanHeroUseAbilityInMostCondition
        }

        public override void Reset()
        {
            // IsEnabled starts as a constant false, so an untouched action clears the chosen flag
            // rather than setting it.
            IsEnabled = false;
        }

        public override void OnEnter()
        {
            switch (Setting)
            {
                case GameSetting.IsGamePaused:
                    GamePlaySettings.Instance.IsGamePaused = IsEnabled.Value;
                    break;

                case GameSetting.IsATBPaused:
                    // ATB pause is driven by method calls rather than a property: true calls
                    // PauseATB and false calls ResumeATB.
                    if (IsEnabled.Value)
                    {
                        GamePlaySettings.Instance.PauseATB();
                    }
                    else
                    {
                        GamePlaySettings.Instance.ResumeATB();
                    }
                    break;

                case GameSetting.IsMonsterATBPaused:
                    GamePlaySettings.Instance.IsMonsterATBPaused = IsEnabled.Value;
                    break;

                case GameSetting.IsHeroATBPaused:
                    GamePlaySettings.Instance.IsHeroATBPaused = IsEnabled.Value;
                    break;

                case GameSetting.IsTargetEnabled:
                    GamePlaySettings.Instance.IsTargetEnabled = IsEnabled.Value;
                    break;

                case GameSetting.IsTeamSkillEnabled:
                    GamePlaySettings.Instance.IsTeamSkillEnabled = IsEnabled.Value;
                    break;

                case GameSetting.IsWheelRotationEnabled:
                    GamePlaySettings.Instance.IsWheelRotationEnabled = IsEnabled.Value;
                    break;

                case GameSetting.IsManuallyUpdateMonsterATB:
                    GamePlaySettings.Instance.IsManuallyUpdateMonsterATB = IsEnabled.Value;
                    break;

                case GameSetting.IsManuallyUpdateHeroATB:
                    GamePlaySettings.Instance.IsManuallyUpdateHeroATB = IsEnabled.Value;
                    break;

                case GameSetting.IsManuallyAbilityTrigger:
                    GamePlaySettings.Instance.IsManuallyAbilityTrigger = IsEnabled.Value;
                    break;

                case GameSetting.CanMonsterAttackInAllCondition:
                    GamePlaySettings.Instance.CanMonsterAttackInAllCondition = IsEnabled.Value;
                    break;

                case GameSetting.IsGemCDPaused:
                    GamePlaySettings.Instance.IsGemCDPaused = IsEnabled.Value;
                    break;

                case GameSetting.CanHeroUseAbilityInMostCondition:
                    GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition = IsEnabled.Value;
                    break;

                // Reached for None; every setting keeps its current value.
                default: break;
            }

            // Finish runs after the switch for every Setting value, so the state never waits on
            // this action past the entering frame.
            Finish();
        }
    }
}
