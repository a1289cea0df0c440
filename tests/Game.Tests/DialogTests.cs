/*
 * Checks message boxes, the battle menu box and the loading page opened through UIUtility on a
 * PageScene whose localization holds three test keys. Dialogs open and close over frames, so
 * Settle waits for the message box layer to go idle before any check of a box's text, its buttons
 * or the handlers that ran.
 */
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dialogs and the loading spinner.</summary>
    public class DialogTests : SceneTest
    {
        private readonly PageScene m_Scene;

        public DialogTests()
        {
            m_Scene = new PageScene();
            // Three keys with their texts; "id_text" holds a {0} placeholder that the page
            // argument fills.
            PageScene.Localize("id_title", "Notice", "id_text", "You have {0} mails", "id_quit", "Leave");
        }

        public override void Dispose()
        {
            PageScene.Localize();
            base.Dispose();
        }

        private void Settle()
        {
            // Waits up to 300 frames, so a box that never settles fails the test here rather than
            // in some later check.
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle, 300));
        }

        [Fact]
        public void OKPageShowsLocalizedTextAndRunsItsHandlerOnOK()
        {
            int oks = 0;
            // The last argument "3" fills {0}, so the content reads "You have 3 mails".
            Assert.True(UIUtility.ShowOKPage("id_title", "id_text", () => oks++, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, "3"));
            Settle();
            GameObject box = m_Scene.Box;
            Assert.Equal("Notice", PageScene.Text(box, "m_TitleText"));
            Assert.Equal("You have 3 mails", PageScene.Text(box, "m_ContentText"));
            Assert.True(PageScene.Find<UnityEngine.UI.Button>(box, "m_OKButton").gameObject.activeSelf);
            // An OK page shows the OK button and hides Yes.
            Assert.False(PageScene.Find<UnityEngine.UI.Button>(box, "m_YesButton").gameObject.activeSelf);

            PageScene.Click(box, "m_OKButton");
            Settle();
            Assert.Equal(1, oks);
            // A destroyed box compares equal to null through Unity's overloaded ==, and no child
            // may be left on the layer.
            Assert.True(box == null);
            Assert.Equal(0, m_Scene.MessageBox.transform.childCount);
        }

        [Fact]
        public void YesNoPageRunsTheClickedHandlerWithOrWithoutContent()
        {
            string clicked = null;
            MessageBoxComponent created = null;
            // A text that is not a key is shown exactly as given, and an empty content name adds
            // no content object.
            Assert.True(UIUtility.ShowYesNoPage("id_title", "unknown text", string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                () => clicked = "yes", () => clicked = "no"));
            Settle();
            Assert.Equal("unknown text", PageScene.Text(m_Scene.Box, "m_ContentText"));
            Assert.Null(m_Scene.Box.GetComponent<MessageBoxComponent>().GetContentGameObject());
            PageScene.Click(m_Scene.Box, "m_NoButton");
            Settle();
            Assert.Equal("no", clicked);

            // The extra callback receives the new box, whose content object is made from the
            // prefab named "PromotionCodeContent".
            Assert.True(UIUtility.ShowYesNoPage("id_title", "id_quit", "PromotionCodeContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                () => clicked = "yes", () => clicked = "no", box => created = box));
            Settle();
            Assert.Equal("Leave", PageScene.Text(created.gameObject, "m_ContentText"));
            Assert.NotNull(created.GetContentGameObject().GetComponent<PromotionCodeContentComponent>());
            PageScene.Click(created.gameObject, "m_YesButton");
            Settle();
            Assert.Equal("yes", clicked);
            Assert.Equal(0, m_Scene.MessageBox.transform.childCount);
        }

        [Fact]
        public void BattleMenuBoxOpensOnceAndResumesOnContinue()
        {
            var menuButton = PageScene.UI("MenuButton", null).AddComponent<UnityEngine.UI.Button>();
            menuButton.onClick.AddListener(menuButton.gameObject.AddComponent<MenuButtonComponent>().OnMenuButtonClicked);
            GamePlaySettings.Instance.Reset();

            // A second click before any frame has passed must not open a second box.
            menuButton.onClick.Invoke();
            menuButton.onClick.Invoke();
            Host.Frame();
            Assert.Equal(1, m_Scene.MessageBoxCanvas.transform.childCount);
            GameObject box = m_Scene.Box;
            Assert.Equal("MenuMessageBox", box.name);
            Assert.Equal("Leave", PageScene.Text(box, "m_NoButtonText"));
            Assert.NotNull(box.GetComponent<MessageBoxComponent>().GetContentGameObject().GetComponent<MenuContentComponent>());
            // Opening the menu pauses the game, and its Yes button resumes it and closes the box.
            Assert.True(GamePlaySettings.Instance.IsGamePaused);

            PageScene.Click(box, "m_YesButton");
            Host.Frame();
            Assert.False(GamePlaySettings.Instance.IsGamePaused);
            Assert.Equal(0, m_Scene.MessageBoxCanvas.transform.childCount);
            // Once closed, the menu opens again at once, within the same frame.
            menuButton.onClick.Invoke();
            Assert.Equal(1, m_Scene.MessageBoxCanvas.transform.childCount);
        }

        [Fact]
        public void LoadingSpinnerShowsAndHides()
        {
            Assert.True(UIUtility.ShowLoadingPage(true));
            GameObject page = GameObject.Find("TopMost/LoadingPage");
            var spinner = page.GetComponent<ServerConnectionAnimation>();
            Assert.True(spinner.AnimationRoot.activeSelf);
            Assert.True(spinner.Animator.GetCurrentAnimatorStateInfo(0).IsName("Loading"));

            UIUtility.ShowLoadingPage(false);
            // Hiding keeps the page under TopMost and only switches its animation root off.
            Assert.Equal(1, m_Scene.TopMost.transform.childCount);
            Assert.False(spinner.AnimationRoot.activeSelf);
        }
    }
}
