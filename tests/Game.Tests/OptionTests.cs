/*
 * Drives the settings page, the option page's promotion-code dialog and the privacy, credits and
 * login-info pages through a PageScene built for each test, and checks their texts, audio volumes,
 * layout sizes and what the server recorded. The constructor loads localization rows that the
 * assertions compare against, and Dispose clears them before the base teardown. Push asks a page
 * system for a page by its type name and waits for it to settle before returning the page's
 * component. ClaimPromotion takes one code through the entry dialog, the server connection and the
 * result box, and returns the text shown.
 */
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Settings, options with the promotion code, and the information pages.</summary>
    public class OptionTests : ServerTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own page systems and a
        /// fresh random persistent data folder from the PageScene constructor.
        /// </summary>
        private readonly PageScene m_Scene;

        public OptionTests()
        {
            m_Scene = new PageScene();
            // The rows alternate id and text, and the expected strings below, such as "Music off"
            // or "Claimed!", come from here. Changing a text here means changing the matching
            // assertion.
            PageScene.Localize("id_settingpage_musicon_text", "Music on", "id_settingpage_musicoff_text", "Music off",
                "id_settingpage_sfxon_text", "Sound on", "id_settingpage_sfxoff_text", "Sound off",
                "id_promotion_code_claim_title", "Promotion code", "id_promotion_code_claim_success", "Claimed!",
                "id_promotion_code_claim_failed", "Unknown or used code", "id_title_policypage", "Privacy",
                "id_title_creditspage", "Credits");
        }

        public override void Dispose()
        {
            // With no rows, Localize loads an empty table, so these texts are not left loaded for
            // later tests.
            PageScene.Localize();
            base.Dispose();
        }

        private T Push<T>(UIPageSystem system) where T : UIPage
        {
            // The page is looked up by the class name of T, so the prefab has to carry the same
            // name as its script.
            Assert.True(system.PushPage(typeof(T).Name, false));
            // Pushing completes over later frames, so LastPage is read only after the system
            // reports idle within the limit of 300 given to RunUntil.
            Assert.True(Host.RunUntil(() => system.IsIdle, 300));
            return system.LastPage.GetComponent<T>();
        }

        [Fact]
        public void SettingSwitchesTurnMusicAndSoundOffAndKeepIt()
        {
            // Prefab returns the cached asset and adds SettingPage when the asset lacks it, so
            // every pushed copy carries the script and its wired buttons.
            var prefab = PageScene.Prefab<SettingPage>(PathConfig.UI_PAGES_PATH + "SettingPage");
            // Wire adds the call only while the button has no persistent listener, so running
            // again over the same cached prefab keeps a single handler.
            PageScene.Wire(prefab, "MusicButton", prefab.OnMusicButtonClick);
            PageScene.Wire(prefab, "SoundButton", prefab.OnSoundButtonClick);
            SettingPage page = Push<SettingPage>(m_Scene.Content);
            Assert.Equal("Music on", page.MusicButtonText.text);

            // Each click toggles one channel. The assertions expect both volumes at 0, the off
            // texts and the off sprite.
            PageScene.Click(page.gameObject, "MusicButton");
            PageScene.Click(page.gameObject, "SoundButton");
            Assert.Equal(0f, AudioManager.Instance.MusicVolume);
            Assert.Equal(0f, AudioManager.Instance.SfxVolume);
            Assert.Equal("Music off", page.MusicButtonText.text);
            Assert.Equal("Sound off", page.SoundButtonText.text);
            Assert.Equal(SpriteManager.Instance.BUTTON_OFF, page.MusicSpriteLoader.SpriteName);

            // Destroying the audio manager drops the live object, so the re-pushed page can show
            // "Music off" only if the setting was kept elsewhere. The PlayerPrefs check at the end
            // shows where it is stored.
            Object.DestroyImmediate(AudioManager.Instance.gameObject);
            // The back button pops the settings page through Content.OnBackButtonClick, which
            // PageScene wires.
            m_Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => m_Scene.Content.IsIdle, 300));
            page = Push<SettingPage>(m_Scene.Content);
            Assert.Equal("Music off", page.MusicButtonText.text);
            PageScene.Click(page.gameObject, "MusicButton");
            // Switching music back on must bring up an AudioManager instance again at volume 1 and
            // also store 1 under the MusicVolume key.
            Assert.Equal(1f, AudioManager.Instance.MusicVolume);
            Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
        }

        /// <summary>Plays the connection FSM, whose last state removes the connection's UI.</summary>
        private static string Run(ServerConnection connection)
        {
            string outcome = RunConnection(connection);
            // The outcome is taken before the object is destroyed. Unity's Object.Destroy removes
            // it at the end of the frame.
            Object.Destroy(connection.gameObject);
            return outcome;
        }

        private string ClaimPromotion(GameObject optionPage, string code)
        {
            PageScene.Click(optionPage, "PromotionCodeButton");
            // Box returns the newest child of MessageBoxCanvas, so it is read only after the
            // MessageBox system settles with the entry dialog open.
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle, 300));
            var box = m_Scene.Box.GetComponent<MessageBoxComponent>();
            // The code is written straight into the dialog's text field before Yes sends it.
            PageScene.Find<Text>(box.GetContentGameObject(), "m_PromotionCodeText").text = code;
            PageScene.Click(box.gameObject, "m_YesButton");
            // The connection must report Success even for a refused code, because the refusal is
            // shown in the result box that follows.
            Assert.Equal("Success", Run(m_Scene.Box.GetComponent<ServerConnection>()));
            // Requiring a child as well as idle keeps the wait from ending before the result box
            // exists.
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle && m_Scene.MessageBox.transform.childCount > 0, 300));
            GameObject result = m_Scene.Box;
            Assert.Equal("Promotion code", PageScene.Text(result, "m_TitleText"));
            string text = PageScene.Text(result, "m_ContentText");
            PageScene.Click(result, "m_OKButton");
            // Waiting until no box is left means the next claim starts from an empty MessageBox
            // system.
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle && m_Scene.MessageBox.transform.childCount == 0, 300));
            return text;
        }

        [Fact]
        public void PromotionCodeIsClaimedOnceThenRefused()
        {
            // An account is created first so that the server has a player to record claimed codes
            // against.
            Assert.Equal("Success", Run(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            var prefab = PageScene.Prefab<OptionPage>(PathConfig.UI_PAGES_PATH + "OptionPage");
            PageScene.Wire(prefab, "PromotionCodeButton", prefab.ShowPromotionCode);
            OptionPage page = Push<OptionPage>(m_Scene.Content);

            // The first "WELCOME" succeeds and is stored on the server's player. The same code
            // again and the unknown "NOPE" both give the same refusal text.
            Assert.Equal("Claimed!", ClaimPromotion(page.gameObject, "WELCOME"));
            Assert.Contains("WELCOME", Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID).ClaimedPromotionCodes);
            Assert.Equal("Unknown or used code", ClaimPromotion(page.gameObject, "WELCOME"));
            Assert.Equal("Unknown or used code", ClaimPromotion(page.gameObject, "NOPE"));
        }

        [Fact]
        public void PolicyCreditsAndLoginInfoOpenWithTheirContent()
        {
            var policy = PageScene.Prefab<PolicyPage>(PathConfig.UI_PAGES_PATH + "PolicyPage");
            // The prefab is cached across tests, so its scroll view is built only the first time.
            // TextScroll moves Title and Content under the scroll content and gives each a
            // LayoutElement.
            if (policy.ScrollWindow == null) policy.ScrollWindow = PageScene.TextScroll(policy.transform, policy.Title, policy.Content);
            // Joining 40 null entries gives 39 line breaks, which makes the content text tall.
            policy.Content.text = string.Join("\n", new string[40]);
            PolicyPage page = Push<PolicyPage>(m_Scene.Content);
            // The layout checks come two frames after the push, giving the page time to set its
            // sizes.
            Host.Frames(2);
            Assert.Equal("Privacy", m_Scene.Content.PageTitle.Text.text);
            Assert.True(m_Scene.BackButton.gameObject.activeSelf);
            // The page is expected to set the content's minHeight to its preferred height, and the
            // scroll content's height to the sum of the title's and the content's heights.
            Assert.Equal(page.Content.preferredHeight, page.Content.GetComponent<LayoutElement>().minHeight);
            Assert.Equal(page.Title.preferredHeight + page.Content.preferredHeight, page.ScrollWindow.ContentRect.sizeDelta.y);

            var credits = PageScene.Prefab<CreditsPage>(PathConfig.UI_PAGES_PATH + "CreditsPage");
            if (credits.ScrollWindow == null) credits.ScrollWindow = PageScene.TextScroll(credits.transform, credits.Title, credits.Content);
            credits.Content.text = string.Join("\n", new string[40]);
            CreditsPage creditsPage = Push<CreditsPage>(m_Scene.Content);
            Host.Frames(2);
            Assert.Equal("Credits", m_Scene.Content.PageTitle.Text.text);
            // A vertical normalized position of 1 is the top in ScrollRect, so credits must open
            // scrolled to the top. The scrollbar must match to 3 decimal places.
            Assert.Equal(1f, creditsPage.ScrollWindow.ScrollRect.verticalNormalizedPosition, 3);
            Assert.Equal(1f, creditsPage.Scrollbar.value, 3);

            Assert.Equal("Success", Run(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            var info = PageScene.Prefab<LoginInfoPage>(PathConfig.UI_PAGES_PATH + "LoginInfoPage");
            Transform group = info.transform.Find("m_InfoGroup");
            // Adds the value texts the page writes into, but only when the cached prefab lacks
            // them.
            foreach (string field in new[] { "player_id", "player_name", "max_stamina" })
                if (group.Find(field + "_value") == null) PageScene.AssetChild(field + "_value", group).AddComponent<Text>();
            PageScene.Wire(info, "m_Close", info.CloseDialog);
            // This page goes on the Cover system instead of Content, and closing it must leave
            // Cover with no children.
            LoginInfoPage infoPage = Push<LoginInfoPage>(m_Scene.Cover);
            Assert.Equal(PlayerSystem.Instance.PlayerInfo.PlayerID, PageScene.Text(infoPage.gameObject, "m_InfoGroup/player_id_value"));
            Assert.Equal("Tester", PageScene.Text(infoPage.gameObject, "m_InfoGroup/player_name_value"));
            Assert.Equal("20", PageScene.Text(infoPage.gameObject, "m_InfoGroup/max_stamina_value"));
            PageScene.Click(infoPage.gameObject, "m_Close");
            Assert.True(Host.RunUntil(() => m_Scene.Cover.IsIdle, 300));
            Assert.Equal(0, m_Scene.Cover.transform.childCount);
        }
    }
}
