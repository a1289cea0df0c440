/*
 * Plays the store pages against the test server. Each test pushes a page onto a fresh PageScene,
 * clicks its wired buttons and answers the message box. It then plays the request that a Yes makes
 * with RunConnection and checks both the client's bag and the server's player record. The
 * constructor makes one account and keeps its server record in m_Player; tests change that record
 * directly, then log in again so the client reads the change. Billing goes through StoreSystem and
 * GoogleIAB, where a purchase stays pending until it is completed. AnalyticsTests reads the
 * recorded analytics events and the SeedMetrics log lines.
 */
using System.Linq;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 17 to 21 and 36: shop, summon, exchanges, in-app purchase, rewarded ads, analytics.</summary>
    public class StoreTests : ServerTest
    {
        /// <summary>
        /// Pages go on its content system, result pages on its cover system, and questions on its
        /// message box system.
        /// </summary>
        private readonly PageScene m_Scene;
        /// <summary>
        /// The server's record of the test account. Changing its fields changes what the next reply
        /// or login gives the client.
        /// </summary>
        private readonly GameServer.Player m_Player;

        public StoreTests()
        {
            m_Scene = new PageScene();
            SpriteManager.Instance.LoadTextures(new System.Collections.Generic.List<string> { "Core", "Store" });
            SpriteManager.Instance.Initialize();
            ContentHost.Load(Server);
            // Sets English texts, so message box contents can be compared with the English strings
            // in these tests.
            SSLocalization.Instance.CurrentLangage = "en-us";
            SSLocalization.Instance.Load();
            BagSystem.Instance.Initialize();
            // A new account gives the purse the tests count from: 10 crystal, 1000 gold and 100
            // soul. For example, one crystal spent on a bag expansion leaves 9.
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            // The bag fills from a later reply, so it is waited for before any crystal or hero is
            // checked.
            Assert.True(Host.RunUntil(() => BagSystem.Instance.IsReady, 300));
            m_Player = Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID);
        }

        public override void Dispose()
        {
            // Localization is one instance for the whole run, and tests run one at a time. Putting
            // zh-tw back keeps the default-language strings that other tests compare with.
            SSLocalization.Instance.CurrentLangage = "zh-tw";
            SSLocalization.Instance.Load();
            base.Dispose();
        }

        private T Push<T>(string name) where T : UIPage
        {
            // Once the content system is idle, the push animation is over and LastPage is the new
            // page.
            Assert.True(m_Scene.Content.PushPage(name, false));
            Assert.True(Host.RunUntil(() => m_Scene.Content.IsIdle, 300));
            return m_Scene.Content.LastPage.GetComponent<T>();
        }

        /// <summary>The box on top once the message box system is idle.</summary>
        private MessageBoxComponent Box()
        {
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle, 300));
            return m_Scene.Box.GetComponent<MessageBoxComponent>();
        }

        /// <summary>Clicks OK on the box on top and waits for it to close.</summary>
        private void OK()
        {
            PageScene.Click(Box().gameObject, "m_OKButton");
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.IsIdle, 300));
        }

        /// <summary>Clicks Yes on the question on top and plays the request it makes.</summary>
        private string Yes()
        {
            PageScene.Click(Box().gameObject, "m_YesButton");
            // The Yes click puts a ServerConnection on the box object, and playing it returns its
            // outcome event.
            return RunConnection(m_Scene.Box.GetComponent<ServerConnection>());
        }

        /// <summary>The text of a Text field the script keeps to itself (the box's m_ContentText...).</summary>
        private static string Text(Component script, string field)
        {
            // The fields are private, so they are read by reflection. A wrong field name makes
            // GetField return null, and the cast-and-read then throws.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            return ((Text)script.GetType().GetField(field, flags).GetValue(script)).text;
        }

        [Fact]
        public void ShopExpandsTheBagAndRestoresStaminaForCrystalAndRefusesWhenShort()
        {
            // The prefab's buttons are wired before the push, so the page made from it carries the
            // click handlers.
            var prefab = PageScene.Prefab<ShopPage>(PathConfig.UI_PAGES_PATH + "ShopPage");
            PageScene.Wire(prefab, "ExtendBagButton", prefab.OnExtendBagClick);
            PageScene.Wire(prefab, "RestoreStaminaButton", prefab.OnRestoreStaminaClick);
            ShopPage shop = Push<ShopPage>("ShopPage");
            // Three banners, one linked to a soul offer that is off: a dot for each of the two shown.
            Assert.Equal(2, shop.Dots.childCount);
            // Two banners are shown, so there is a next one to go to, and the first banner's dot
            // is lit.
            Assert.True(shop.NextButton.activeSelf);
            Assert.Equal(SpriteManager.Instance.SHOP_BANNER_DOT_ON, shop.Dots.GetChild(0).GetComponent<ImageSpriteLoader>().SpriteName);

            // Expanding the bag costs one crystal, so 10 becomes 9 and the bag's limit becomes 55.
            PageScene.Click(shop.gameObject, "ExtendBagButton");
            Assert.Equal("Success", Yes());
            Host.Frame();
            Assert.Equal(55, BagSystem.Instance.BagInfoObject.MaxItemCount);
            Assert.Equal(9u, BagSystem.Instance.Crystal);
            Assert.Equal("The bag was expanded.", Text(Box(), "m_ContentText"));
            OK();

            // Only the server's stamina is lowered. The login brings 5 to the client, the restore
            // adds 15 to reach 20, and one more crystal goes, 9 to 8.
            m_Player.Stamina = 5;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            PageScene.Click(shop.gameObject, "RestoreStaminaButton");
            Assert.Equal("Success", Yes());
            Assert.Equal(20, PlayerSystem.Instance.Stamina);
            Assert.Equal("Stamina +15", Text(Box(), "m_ContentText"));
            Assert.Equal(8u, BagSystem.Instance.Crystal);
            OK();

            // The server's crystal is cleared, but the client still counts 8. The client therefore
            // sends the request and the server refuses it; the refusal cannot be retried, and the
            // bag stays at 55 on both sides.
            m_Player.Crystal = 0;
            PageScene.Click(shop.gameObject, "ExtendBagButton");
            PageScene.Click(Box().gameObject, "m_YesButton");
            ServerConnection refused = m_Scene.Box.GetComponent<ServerConnection>();
            Assert.Equal("Failure", RunConnection(refused));
            Assert.False(refused.CanFailedRetry());
            // Raises the error box, whose text carries the server's reason.
            refused.OnShowErrorMessageBox();
            Assert.Contains("Not enough crystal", Text(Box(), "m_ContentText"));
            Assert.Equal(55, BagSystem.Instance.BagInfoObject.MaxItemCount);
            Assert.Equal(55, m_Player.BagSize);
        }

        /// <summary>The server gives the player these heroes alone, and the client gets the bag again at a login.</summary>
        private void OwnHeroes(params uint[] heroes)
        {
            // Only the server's items are replaced; the login then reloads the client's bag from
            // them.
            m_Player.Items.Clear();
            foreach (uint hero in heroes) m_Player.NewItem(hero);
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(Host.RunUntil(() => BagSystem.Instance.IsReady, 300));
        }

        private SpinHero SpinHeroPage()
        {
            // Result pages are pushed on the cover system. Once it is idle with a page on top, the
            // push is complete.
            Assert.True(Host.RunUntil(() => m_Scene.Cover.IsIdle && m_Scene.Cover.LastPage != null, 300));
            return m_Scene.Cover.LastPage.GetComponent<SpinHero>();
        }

        /// <summary>The summon page's gacha rows, whose button rolls.</summary>
        private GachaItem[] Gachas()
        {
            PageScene.Prefab<Animator>(PathConfig.UI_PAGES_PATH + "SpinHero");
            var page = PageScene.Prefab<SpinTypePage>(PathConfig.UI_PAGES_PATH + "SpinTypePage");
            var template = PageScene.Prefab<GachaItem>("Prefabs/UI/GachaItem");
            PageScene.Wire(template, "Click", template.OnButtonClick);
            page.ScrollWindow.ItemTemplate = template.gameObject;
            return Push<SpinTypePage>("SpinTypePage").ScrollWindow.Items.Select(i => i.GetComponent<GachaItem>()).ToArray();
        }

        [Fact]
        public void ASummonPaysItsCurrencyAndShowsTheHeroOrItsSoulWhenOwned()
        {
            // The server's whole gacha pool is owned before rolling, so every roll is a duplicate.
            uint[] all = GameServer.StandInServer.GachaHeroes.Select(u => (uint)u.baseContent.id).ToArray();
            OwnHeroes(all);
            GachaItem[] gachas = Gachas();
            // The crystal gacha comes first at a cost of 5, and the gold gacha second at 500.
            Assert.Equal(new[] { "UI_Icon_Crystal01", "UI_Icon_Gold" }, gachas.Select(g => g.CostTypeSprite.LoadedSprite.name));
            Assert.Equal(new[] { "5", "500" }, gachas.Select(g => g.Cost.text));
            GachaItem gacha = gachas[0];

            // Every hero of the gacha is owned: the roll is paid out as soul.
            PageScene.Click(gacha.gameObject, "Click");
            Assert.Equal("Success", Yes());
            SpinHero shown = SpinHeroPage();
            // The crystal roll costs 5, taking crystal from 10 to 5, and leaves gold at 1000. The
            // soul above the starting 100 must equal the rolled hero's SellSoul.
            Assert.Equal(5u, BagSystem.Instance.Crystal);
            Assert.Equal(1000u, BagSystem.Instance.Gold);
            uint soul = BagSystem.Instance.Soul - 100;
            Assert.Equal((uint)shown.Info.SellSoul, soul);
            Assert.Equal(all.Length, BagSystem.Instance.BagInfoObject.HeroList.Count);
            Assert.Equal("Duplicate: +" + soul + " soul (0 left)", Text(shown, "m_SoulExchangeText"));
            // When a duplicate's animation ends, the page goes to the repeat state rather than the
            // confirm state.
            shown.OnAnimationFinished();
            Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.SpinHero_Repeat"));

            // Again from the result page, owning none: the new hero joins the bag and is shown as new.
            m_Player.Items.Clear();
            // The items were cleared on the server only, so its reply to this roll holds a single
            // new item; this roll takes the last 5 crystal.
            shown.OnTryAgainClick();
            Assert.Equal("Success", Yes());
            // The old result page leaves first, so the test waits for a different page on top
            // before reading it.
            Assert.True(Host.RunUntil(() => m_Scene.Cover.LastPage != shown.gameObject, 300));
            shown = SpinHeroPage();
            Assert.Equal(0u, BagSystem.Instance.Crystal);
            // The server's one new item is looked up in the client bag by GUID, and the result
            // page must show that same HeroInfo.
            HeroInfo hero = BagSystem.Instance.BagInfoObject.GetHeroByGUID(m_Player.Items.Single().GUID);
            Assert.Same(hero, shown.Info);
            Assert.Equal(hero.Name, shown.HeroName.text);
            shown.OnAnimationFinished();
            Assert.True(shown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.SpinHero_Confirm"));
        }

        [Fact]
        public void ASummonThePurseOrBagCannotTakeIsRefusedWithItsMessageBeforeAnyRequest()
        {
            // Both purses are emptied on the server, and the login brings the zeros to the client,
            // which refuses with them.
            m_Player.Crystal = m_Player.Gold = 0;
            OwnHeroes(1, 2, 3);
            GachaItem[] gachas = Gachas();
            foreach (var (gacha, message) in new[] { (gachas[0], "Not enough crystal."), (gachas[1], "Not enough gold.") })
            {
                PageScene.Click(gacha.gameObject, "Click");
                PageScene.Click(Box().gameObject, "m_YesButton");
                Assert.Equal(message, Text(Box(), "m_ContentText"));
                OK();
            }
            // Ten crystal is now enough, but three heroes fill a bag of size 3, so the client
            // refuses for the bag. No ServerConnection is made, and the server keeps its 10.
            m_Player.Crystal = 10;
            m_Player.BagSize = 3;
            OwnHeroes(1, 2, 3);
            PageScene.Click(gachas[0].gameObject, "Click");
            PageScene.Click(Box().gameObject, "m_YesButton");
            Assert.Equal("Your bag is full.", Text(Box(), "m_ContentText"));
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());
            Assert.Equal(10u, m_Player.Crystal);
        }

        /// <summary>The page with its list rows made from a row prefab whose button of that name clicks it.</summary>
        private TPage ListPage<TPage, TRow>(string button, System.Func<TRow, UnityEngine.Events.UnityAction> click) where TPage : UIPage where TRow : Component
        {
            var row = PageScene.Prefab<TRow>("Prefabs/UI/" + typeof(TRow).Name);
            PageScene.Wire(row, button, click(row));
            var page = PageScene.Prefab<TPage>(PathConfig.UI_PAGES_PATH + typeof(TPage).Name);
            // GetField without flags finds only public instance fields, so the page type must have
            // public ItemTemplate and ScrollWindow fields.
            page.GetType().GetField("ItemTemplate").SetValue(page, row.gameObject);
            // The rows go under the scroll window's first child: its content, as the prefab holds it.
            page.GetType().GetField("ScrollWindow").SetValue(page, PageScene.TextScroll(page.transform));
            return Push<TPage>(typeof(TPage).Name);
        }

        [Fact]
        public void SoulBuysTheChosenHeroAndCrystalTurnsIntoGold()
        {
            SoulExchangePage souls = ListPage<SoulExchangePage, SoulExchangeItem>("ExchangeButton", r => r.OnExchangeClicked);
            // The offers arrive after the page opens, so the rows are waited for.
            Assert.True(Host.RunUntil(() => souls.GetComponentsInChildren<SoulExchangeItem>().Length > 0, 300));
            SoulExchangeItem offer = souls.GetComponentsInChildren<SoulExchangeItem>().Single();
            Assert.Equal("Bram", offer.ItemName);
            Assert.Equal("100", offer.Cost.text);
            PageScene.Click(offer.gameObject, "ExchangeButton");
            Assert.Equal("Success", Yes());
            // The bought hero is shown on the cover system. It joins the bag once, and the 100
            // soul is all spent.
            Assert.True(Host.RunUntil(() => m_Scene.Cover.IsIdle && m_Scene.Cover.LastPage != null, 300));
            var shown = m_Scene.Cover.LastPage.GetComponent<ShowNewHeroPage>();
            Assert.Equal("Bram", shown.Name.text);
            Assert.Single(BagSystem.Instance.BagInfoObject.HeroList, h => h.ItemID == 8);
            Assert.Equal(0u, BagSystem.Instance.Soul);
            // After a few frames the list has refreshed, and the hero just bought is no longer
            // offered.
            Host.Frames(5);
            Assert.Empty(souls.GetComponentsInChildren<SoulExchangeItem>());

            CrystalExchangePage crystals = ListPage<CrystalExchangePage, CrystalExchangeItem>("ExchangeButton", r => r.OnExchangeClicked);
            // The first crystal offer pays 1000 gold, so gold goes from 1000 to 2000 and crystal
            // from 10 to 5.
            CrystalExchangeItem gold = crystals.GetComponentsInChildren<CrystalExchangeItem>().First();
            Assert.Equal("1000", gold.Amount.text);
            Assert.True(gold.Gold.activeSelf);
            PageScene.Click(gold.gameObject, "ExchangeButton");
            Assert.Equal("Success", Yes());
            Assert.Equal("Crystal exchange", Text(Box(), "m_TitleText"));
            Assert.Equal(2000u, BagSystem.Instance.Gold);
            Assert.Equal(5u, BagSystem.Instance.Crystal);
        }

        /// <summary>The store system starts (the login flow's VarifyIAP) and the store lists the crystal pack.</summary>
        internal static void StartBilling()
        {
            // Waits until every listed product is marked valid, so that a test can buy one.
            StoreSystem.Instance.Initialize();
            Assert.True(Host.RunUntil(() => StoreSystem.Instance.IAPProducts.All(p => p.IsValidProduct), 300));
        }

        [Fact]
        public void APurchaseLeftUnverifiedIsCreditedAndConsumedAtTheNextStart()
        {
            StartBilling();
            // The purchase is completed on the billing side, but the store is destroyed at once,
            // before any verify request can be made.
            StoreSystem.Instance.BuyProduct("crystal_pack_10");
            GoogleIAB.CompletePendingPurchase();
            Object.DestroyImmediate(StoreSystem.Instance.gameObject);
            Host.Frames(2);
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());

            // A new store start finds the completed purchase and makes exactly one verify request,
            // whose success credits 10 crystal, 10 to 20.
            StartBilling();
            Assert.Equal("Success", RunConnection(Object.FindObjectsOfType<ServerConnection>().Single()));
            Assert.Equal("You got 10 crystals.", Text(Box(), "m_ContentText"));
            Assert.Equal(20u, BagSystem.Instance.Crystal);
            // The credited purchase was consumed, so a third start has nothing to verify and makes
            // no request.
            Object.DestroyImmediate(StoreSystem.Instance.gameObject);
            StartBilling();
            Host.Frames(2);
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());
        }

        [Fact]
        public void APurchaseStaysUnpaidUntilCompletedThenTheServerCreditsItsCrystalOnce()
        {
            StartBilling();
            var page = PageScene.Prefab<IAPShopPage>(PathConfig.UI_PAGES_PATH + "IAPShopPage");
            var row = PageScene.Prefab<IAPItem>("Prefabs/UI/IAPItem");
            PageScene.Wire(row, "BuyButton", row.OnClick);
            page.ScrollWindow.ItemTemplate = row.gameObject;
            IAPItem item = Push<IAPShopPage>("IAPShopPage").ScrollWindow.Items.Single().GetComponent<IAPItem>();
            Assert.Equal("$0.99", item.Prices.text);

            // While the purchase is pending, nothing is sent, and both client and server keep 10
            // crystal.
            PageScene.Click(item.gameObject, "BuyButton");
            Assert.Equal("crystal_pack_10", GoogleIAB.PendingPurchase);
            Host.Frames(10);
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());
            Assert.Equal(10u, BagSystem.Instance.Crystal);
            Assert.Equal(10u, m_Player.Crystal);

            // Completing the purchase makes the verify request within a frame. Its success credits
            // 10, and two frames later the buy button is enabled again.
            GooglePurchase purchase = GoogleIAB.CompletePendingPurchase();
            Host.Frame();
            Assert.Equal("Success", RunConnection(Object.FindObjectsOfType<ServerConnection>().Single()));
            Assert.Equal("You got 10 crystals.", Text(Box(), "m_ContentText"));
            Assert.Equal(20u, BagSystem.Instance.Crystal);
            Host.Frames(2);
            Assert.True(PageScene.Find<Button>(item.gameObject, "BuyButton").enabled);

            // The same receipt again, and one made up in its form: both refused, nothing added.
            string receipt = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(purchase.originalJson));
            // Both receipts are Base64 of the JSON text, the form RequestReceiptVerify is given.
            string madeUp = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                "{\"orderId\":\"GPA.STANDIN-99\",\"productId\":\"crystal_pack_10\",\"purchaseState\":0,\"purchaseToken\":\"a1b2\"}"));
            foreach (string r in new[] { receipt, madeUp })
                Assert.Equal("Failure", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestReceiptVerify(2, r))));
            Assert.Equal(20u, m_Player.Crystal);
        }

        [Fact]
        public void AWatchedAdPaysGoldOrSoulAndItsButtonCoolsDown()
        {
            var prefab = PageScene.Prefab<ShopPage>(PathConfig.UI_PAGES_PATH + "ShopPage");
            PageScene.Wire(prefab, "AdsForGoldButton", prefab.OnAdsForGoldClick);
            PageScene.Wire(prefab, "AdsForSoulButton", prefab.OnAdsForSoulClick);
            ShopPage shop = Push<ShopPage>("ShopPage");
            Host.Frame();
            // A frame after the push, the page shows the ad rewards, 100 gold and 10 soul, with no
            // cooldown running.
            Assert.Equal("100", shop.AdsForGoldAmount.text);
            Assert.Equal("10", shop.AdsForSoulAmount.text);
            Assert.True(shop.AdsForGoldButton.activeSelf);
            Assert.False(shop.AdsForGoldCDButton.activeSelf);

            PageScene.Click(shop.gameObject, "AdsForGoldButton");
            Host.Frame();
            Assert.Equal("Success", RunConnection(m_Scene.Box.GetComponent<ServerConnection>()));
            Assert.Equal("You got 100 gold for watching.", Text(Box(), "m_ContentText"));
            Assert.Equal(1100u, BagSystem.Instance.Gold);
            Assert.False(shop.AdsForGoldButton.activeSelf);
            Assert.True(shop.AdsForGoldCDButton.activeSelf);
            // Gold's cooldown starts at 30 minutes, so a frame later the timer reads just under
            // it. The soul ad then adds 10 to the starting 100, and its cooldown starts at 60
            // minutes.
            Assert.StartsWith("00 : 29 : 5", shop.AdsForGoldCD.text);
            OK();

            PageScene.Click(shop.gameObject, "AdsForSoulButton");
            Host.Frame();
            Assert.Equal("Success", RunConnection(m_Scene.Box.GetComponent<ServerConnection>()));
            Assert.Equal(110u, BagSystem.Instance.Soul);
            Assert.StartsWith("00 : 59 : 5", shop.AdsForSoulCD.text);
        }

        [Fact]
        public void AnAdCooldownSavedInAnotherCulturesFormatLeavesTheAdOffered()
        {
            // The cooldown time is saved in day.month.year form. Reading it does not hold the ad
            // back, so the button stays offered and no cooldown shows.
            PlayerPrefs.SetString("Ads_002", "31.12.2026 10:00:00");
            ShopPage shop = Push<ShopPage>("ShopPage");
            Host.Frame();
            Assert.True(shop.AdsForGoldButton.activeSelf);
            Assert.False(shop.AdsForGoldCDButton.activeSelf);
        }
    }

    /// <summary>The login, purchase, level and settings events reach the analytics stand-ins
    /// with their fields (the SeedMetrics events as the log lines they are sent as).</summary>
    public class AnalyticsTests : AccountHost
    {
        private readonly System.Collections.Generic.List<string> m_Seeds = new System.Collections.Generic.List<string>();

        public AnalyticsTests() { Application.logMessageReceived += Keep; }

        public override void Dispose()
        {
            // Unhooked before the base Dispose, so the handler does not outlive the test.
            Application.logMessageReceived -= Keep;
            base.Dispose();
        }

        private void Keep(string text, string stack, LogType type)
        {
            // Only SeedMetrics lines are kept; all other log output is ignored.
            if (text.StartsWith("SeedMetrics ")) m_Seeds.Add(text);
        }

        [Fact]
        public void LoginPurchaseLevelAndSettingsEventsReachTheAnalyticsWithTheirFields()
        {
            // Makes the account, then logs it in. The login records a Login custom event carrying
            // the player id and rank 1.
            LoginManager login = EntryScene();
            login.CreateNewAccount("Tester");
            Answer();
            string id = PlayerSystem.Instance.PlayerInfo.PlayerID;
            login.Login();
            Assert.Equal("Success", Answer());
            var loggedIn = Assert.IsType<CustomEvent>(MobileAnalyticsManager.RecordedEvents.Last());
            Assert.Equal("Login", loggedIn.EventType);
            Assert.Equal(id, loggedIn.Attributes["PlayerID"]);
            Assert.Equal(1, loggedIn.Metrics["PlayerRank"]);

            // A purchase the server credits records its own values once.
            ContentHost.Load(Server);
            StoreTests.StartBilling();
            StoreSystem.Instance.BuyProduct("crystal_pack_10");
            // Once the purchase is completed, its verify request exists a frame later, and Answer
            // plays it.
            string order = GoogleIAB.CompletePendingPurchase().orderId;
            Host.Frame();
            // Events recorded before the answer are skipped, so exactly one monetization event
            // must come from this credit.
            int before = MobileAnalyticsManager.RecordedEvents.Count;
            Assert.Equal("Success", Answer());
            var purchase = MobileAnalyticsManager.RecordedEvents.Skip(before).OfType<MonetizationEvent>().Single();
            Assert.Equal("MonetizationEvent crystal_pack_10 x1 $0.99 USD (Google Play, " + order + ")", purchase.ToString());
            Assert.Equal(0.99, purchase.ItemPrice, 5);
            // The level-up event is sent by the result page after a level, called here for its fields.
            AnalyticsManager.SendLevelUpEvent(1, 3);
            // The \S+ part matches one token after the event name. Diff is ToLevel minus
            // FromLevel: 3 - 1 = 2.
            Assert.Matches("^SeedMetrics LevelUp \\S+ attributes { FromLevel: 1 } metrics { PlayerID: " + id + ", PlayerRank: 1, ToLevel: 3, Diff: 2 }$", m_Seeds.Last());

            // The device change asks a yes/no question. Yes sends the request, and its success
            // logs a ChangeSettings line of type Device.
            var page = Push<UserDataPage>(PageSystem<ContentPageSystem>("ContentPageSystem"), "UserDataPage");
            page.OnDeviceChangeButtonClick();
            Box().OnYesEvent();
            Assert.Equal("Success", Answer());
            Assert.Matches("^SeedMetrics ChangeSettings \\S+ attributes { Type: Device } metrics { PlayerID: " + id + ", PlayerRank: 1 }$", m_Seeds.Last());
        }
    }
}
