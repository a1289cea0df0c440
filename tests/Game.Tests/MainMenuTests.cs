using System;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's new-item marks and shop button, and the status bar.</summary>
    public class MainMenuTests : ServerTest
    {
        /// <summary>
        /// Built anew in the constructor, so each test starts with its own page layers.
        /// </summary>
        private readonly PageScene m_Scene;

        public MainMenuTests() { m_Scene = new PageScene(); }

        [Fact]
        public void MainMenuShowsTheNewMailMarkAndOpensTheShop()
        {
            var prefab = PageScene.Prefab<MainMenuPage>(PathConfig.UI_PAGES_PATH + "MainMenuPage");
            PageScene.Wire(prefab, "ShopButton", prefab.OnShopClick);
            MainMenuPage menu = PageScene.ScenePage<MainMenuPage>(m_Scene.Content.transform.parent);
            // The menu pushes its pages through this page system, so it must be set before the
            // shop button is clicked.
            menu.m_PageSystem = m_Scene.Content;
            Host.Frame();
            Assert.False(menu.MailNewMark.gameObject.activeSelf);
            Assert.False(menu.BagNewMark.gameObject.activeSelf);

            var mails = new ReplyMailSchema();
            mails.Content.Add(new MailContentSchema { Index = 1, IsRead = false, Tital = "Welcome" });
            // A delivered mail list holding one unread mail turns on the mail mark; the bag mark
            // stays off.
            PageScene.Deliver(PacketIDType.REPLY_MAIL_LIST, mails);
            Host.Frame();
            Assert.True(menu.MailNewMark.gameObject.activeSelf);
            Assert.False(menu.BagNewMark.gameObject.activeSelf);

            PageScene.Click(menu.gameObject, "ShopButton");
            Assert.True(Host.RunUntil(() => m_Scene.Content.IsIdle, 300));
            Assert.Equal("ShopPage", m_Scene.Content.LastPage.name);
            Assert.NotNull(m_Scene.Content.LastPage.GetComponent<ShopPage>());
        }

        [Fact]
        public void StatusBarShowsThePlayerAndBagAndCountsStaminaUp()
        {
            ServerConnection create = ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"));
            Assert.Equal("Success", RunConnection(create));
            GameServer.Player player = Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID);
            player.Level = 3;
            player.Stamina = 5;
            // Starts recovery 20 seconds short of a full cycle, so the bar shows about 20 seconds
            // to the next point; the range 17 to 21 allows for elapsed time.
            player.StaminaRecoverStart = DateTime.UtcNow.AddSeconds(-GameServer.StandInServer.STAMINA_RECOVER_CYCLE + 20);
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            // The bag must be initialized before the currency and crystal replies are delivered,
            // or the bar has no amounts to show.
            BagSystem.Instance.Initialize();
            PageScene.Deliver(PacketIDType.REPLY_BAG_CURRENCY, new ReplyBagCurrencySchema { Gold = 1200, Soul = 30 },
                PacketIDType.REPLY_BAG_CRYSTAL, new ReplyBagCrystalSchema { Crystal = 7 });

            PlayerInfoPage bar = PageScene.ScenePage<PlayerInfoPage>(m_Scene.Content.transform.parent);
            Host.Frame();
            Assert.Equal("Tester", bar.m_PlayerName.text);
            Assert.Equal("3", bar.m_Level.text);
            Assert.Equal("1200", bar.m_Gem1Amount.text);
            Assert.Equal("30", bar.m_Gem2Amount.text);
            Assert.Equal("7", bar.m_Gem3Amount.text);
            Assert.Equal("5/20", bar.Stamina.text);
            Assert.InRange(int.Parse(bar.StaminaTime.text.Split(':')[1]), 17, 21);

            // Twenty-five one-second frames pass the 20 seconds left, so stamina goes from 5/20 to
            // 6/20 and the timer starts over at 4 minutes and some seconds.
            Host.FrameTime = 1f;
            Host.Frames(25);
            Assert.Equal("6/20", bar.Stamina.text);
            Assert.StartsWith("4:", bar.StaminaTime.text);
        }

        /// <summary>
        /// A one-day frame makes the menu ask for a relogin. The relogin gives a new session ID,
        /// and after that no second box appears.
        /// </summary>
        [Fact]
        public void ADayLaterTheMenuAsksOnceToLogInAgain()
        {
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            int session = PlayerSystem.Instance.PlayerInfo.SessionID;
            MainMenuPage menu = PageScene.ScenePage<MainMenuPage>(m_Scene.Content.transform.parent);
            menu.m_PageSystem = m_Scene.Content;
            Host.Frames(3);
            Assert.Equal(0, m_Scene.MessageBox.transform.childCount);

            // A single frame of 24 hours moves the clock a day at once; the frame time is then set
            // back so the later waits run at normal frame steps.
            Host.FrameTime = 24 * 3600f;
            Host.Frame();
            Host.FrameTime = 1f / 30f;
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.transform.childCount > 0 && m_Scene.MessageBox.IsIdle, 300));
            Assert.Equal("id_relogin_message_title", m_Scene.MessageBox.LastPage.name);
            PageScene.Click(m_Scene.Box, "m_OKButton");
            Assert.True(Host.RunUntil(() => m_Scene.Content.LastPage != null, 300));
            Assert.Equal("ReloginPage", m_Scene.Content.LastPage.name);
            // The relogin connection sits on the message box object and must succeed before the
            // session ID is compared.
            Assert.Equal("Success", RunConnection(m_Scene.Box.GetComponent<ServerConnection>()));
            Assert.NotEqual(session, PlayerSystem.Instance.PlayerInfo.SessionID);
            Host.Frames(10);
            // Ten more frames after the relogin leave the message box layer empty, so the prompt
            // is not shown again.
            Assert.Equal(0, m_Scene.MessageBox.transform.childCount);
        }
    }
}
