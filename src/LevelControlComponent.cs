using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Control of the level scene, on the "LevelSceneFSM" object. A new battle scene starts with
    /// the default game settings; the play time counts while the game is not paused. The level
    /// ends either won (FinishLevel: the end story if there is one, then the result page in the
    /// main menu) or left (OnLeaveLevel: back to the main menu).
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/LevelControlComponent")]
    public class LevelControlComponent : MonoBehaviour
    {
        private const string MAIN_MENU_SCENE = "MainMenu";
        private const string STORY_SCENE = "StoryScene";
        private const string RESULT_PAGE = "ResultPage";
        private const string RESULT_PAGE_SYSTEM = "Cover";
        private const string CONTENT_PAGE_SYSTEM = "Content";
        private const string RELOGIN_PAGE = "ReloginPage";

        void Awake()
        {
            GamePlaySettings.Instance.Reset();
        }

        void Update()
        {
            if (!GamePlaySettings.Instance.IsGamePaused)
            {
                LevelSystem.Instance.PlayTime += Time.deltaTime;
            }
        }

        public bool IsTutorialLevel()
        {
            return LevelSystem.Instance.IsTutorialLevel;
        }

        /// <summary>
        /// The level is won: it is marked finished, the rewards are saved for recovery, and the
        /// end story plays before the result page when the level has one.
        /// </summary>
        public void FinishLevel()
        {
            LevelSystem.Instance.IsFinished = true;
            AnalyticsManager.SendLevelExitEvent(true);
            GameRecoveryManager.Instance.SerializeWhenRequestExitLevel();

            if (LevelSystem.Instance.IsValidLevel && LevelSystem.Instance.HasEndStory)
            {
                StorySystem.Instance.IsStoryBeforeGamePlay = false;
                StorySystem.Instance.IsStartFromStoryScene = false;
                StorySystem.Instance.StoryName = ContentManager.Instance.GetLevelEndStoryName(LevelSystem.Instance.Level.id);
                Application.LoadLevel(STORY_SCENE);
            }
            else
            {
                ShowResultPage();
            }
        }

        /// <summary>
        /// Shows the result of the level on the main menu: the page is pushed once the main menu
        /// has started, or at once when it is the current scene.
        /// </summary>
        public static void ShowResultPage()
        {
            if (Application.loadedLevelName == MAIN_MENU_SCENE)
            {
                PushResultPage();
            }
            else
            {
                SceneRelayStation.Instance.MainMenuObject.RelayOnEnterScene(PushResultPage);
                Application.LoadLevel(MAIN_MENU_SCENE);
            }
        }

        private static void PushResultPage()
        {
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem(RESULT_PAGE_SYSTEM);
            if (null != pageSystem)
            {
                pageSystem.PushPage(RESULT_PAGE, true);
            }
            else
            {
                Debug.LogError(string.Format("LevelControlComponent couldn't find the page system {0}", RESULT_PAGE_SYSTEM));
            }
        }

        /// <summary>
        /// The player gives the level up: nothing is left to resume and the main menu comes back.
        /// A level rebuilt from saved data is followed by a new login, as after its result.
        /// </summary>
        public static void OnLeaveLevel()
        {
            LevelSystem.Instance.IsFinished = false;
            AnalyticsManager.SendLevelExitEvent(false);
            GameRecoveryManager.Instance.ClearData();
            if (GameRecoveryManager.Instance.ShouldRelogin)
            {
                SceneRelayStation.Instance.MainMenuObject.RelayOnEnterScene(SwitchToReloginPage);
            }
            Application.LoadLevel(MAIN_MENU_SCENE);
        }

        private static void SwitchToReloginPage()
        {
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem(CONTENT_PAGE_SYSTEM);
            if (null != pageSystem)
            {
                pageSystem.SwitchPage(RELOGIN_PAGE);
            }
        }
    }
}
