/*
 * Applies a full snapshot of the gameplay flags to the GamePlaySettings singleton in one step. On
 * entering the state, each FsmBool field is copied into its matching setting and the action
 * finishes immediately. No field is optional: one left at false actively clears its flag rather
 * than leaving it alone.
 */
using HutongGames.PlayMaker;


namespace GalriVo.Inverse
{
    [ActionCategory("GamePlay")]
    [Tooltip("Set all GamePlay settings")]
    public class SetGroupGameSetting : FsmStateAction
    {
        public FsmBool IsGamePaused;

        public FsmBool IsATBPaused;

        public FsmBool IsMonsterATBPaused;

        public FsmBool IsHeroATBPaused;

        public FsmBool IsTargetEnabled;

        public FsmBool IsTeamSkillEnabled;

        public FsmBool IsWheelRotationEnabled;

        public FsmBool IsManuallyUpdateMonsterATB;

        public FsmBool IsManuallyUpdateHeroATB;

        public FsmBool IsManuallyAbilityTrigger;

        public FsmBool CanMonsterAttackInAllCondition;

        public FsmBool IsGemCDPaused;

        public FsmBool CanHeroUseAbilityInMostCondition;

        public override void OnEnter()
        {
            GamePlaySettings.Instance.IsGamePaused = IsGamePaused.Value;
            // ATB pause is applied by calling PauseATB or ResumeATB, not by assignment, so exactly
            // one of the two calls runs on every entry.
            if (IsATBPaused.Value)
            {
                GamePlaySettings.Instance.PauseATB();
            }
            else
            {
                GamePlaySettings.Instance.ResumeATB();
            }

            // The monster and hero ATB pause flags are written separately after the ATB call.
            GamePlaySettings.Instance.IsMonsterATBPaused = IsMonsterATBPaused.Value;

            GamePlaySettings.Instance.IsHeroATBPaused = IsHeroATBPaused.Value;

            GamePlaySettings.Instance.IsTargetEnabled = IsTargetEnabled.Value;

            GamePlaySettings.Instance.IsTeamSkillEnabled = IsTeamSkillEnabled.Value;

            GamePlaySettings.Instance.IsWheelRotationEnabled = IsWheelRotationEnabled.Value;

            GamePlaySettings.Instance.IsManuallyUpdateMonsterATB = IsManuallyUpdateMonsterATB.Value;

            GamePlaySettings.Instance.IsManuallyUpdateHeroATB = IsManuallyUpdateHeroATB.Value;

            GamePlaySettings.Instance.IsManuallyAbilityTrigger = IsManuallyAbilityTrigger.Value;

            GamePlaySettings.Instance.CanMonsterAttackInAllCondition = CanMonsterAttackInAllCondition.Value;

            GamePlaySettings.Instance.IsGemCDPaused = IsGemCDPaused.Value;

            GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition = CanHeroUseAbilityInMostCondition.Value;

            // There is no per-frame update; everything is applied in the entering frame.
            Finish();
        }
    }
}
