/*
 * Runs hero power-up and ability-unlock flows through the bag UI against the test server. Each
 * step opens a page, taps or long-presses bag cells and answers message boxes. It then waits with
 * Host.RunUntil for the page stack to settle before reading the page. The server reply, the
 * animation page's texts, the client's BagSystem and the server-side Player are then checked
 * against each other. The second test lowers the player's gold and starting experience and logs in
 * again, so that both the refusal and the exact-level case can be reached.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A hero's power-up with its animation, and unlocking its next ability.</summary>
    public class HeroTests : BagHost
    {
        /// <summary>
        /// A long press on the hero's cell pushes a new Content page. Waiting until Content is idle
        /// and its last page isn't the bag makes sure the detail page is on top.
        /// </summary>
        private HeroDetailPage Detail(BagPage bag, ulong hero)
        {
            LongPress(Cell(bag.BagUI, hero));
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != bag.gameObject, 300));
            return Scene.Content.LastPage.GetComponent<HeroDetailPage>();
        }

        [Fact]
        public void PowerUpFeedsMaterialsAndUnlockingAnAbilityCostsItsPrice()
        {
            GameServer.Player player = Player;
            ulong ardin = player.Items[0].GUID, lyra = player.Items[1].GUID;
            // First is used because the player holds several ore items (ItemID 101); Single is
            // used because there is exactly one crystal (102).
            ulong ore = player.Items.First(i => i.ItemID == 101).GUID, crystal = player.Items.Single(i => i.ItemID == 102).GUID;
            BagPage bag = Open<BagPage>(Scene.Content, "BagPage");
            // A tap on the hero opens the item menu on the Cover layer, which then pushes the
            // power-up page.
            Tap(Cell(bag.BagUI, ardin));
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            Scene.Cover.LastPage.GetComponent<ItemMenuPage>().PushPowerUpPage();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != bag.gameObject, 300));
            HeroPowerupPage page = Scene.Content.LastPage.GetComponent<HeroPowerupPage>();

            Tap(Cell(page.BagUI, ore));
            Tap(Cell(page.BagUI, crystal));
            // "2/8" counts the two selected materials, and "+1" is the level they will add.
            Assert.Equal("2/8", page.BagSizeText.text);
            Assert.Equal("+1", page.LevelPlusText.text);
            page.OnConfirmButtonClicked();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.transform.childCount > 0, 300));
            // The confirmation needs Yes before the request is sent and the reply is read.
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Reply());
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            PowerUpAnimationPage animation = Scene.Cover.LastPage.GetComponent<PowerUpAnimationPage>();
            // The materials add 250 experience, and the animation ends at level 2.
            Assert.Equal("+250", animation.AddExp.text);
            Assert.True(Host.RunUntil(() => animation.IsAnimationFinish, 600));
            Assert.Equal("2", animation.CurLevel.text);
            animation.OnButtonClick();
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage == null, 300));

            HeroInfo hero = BagSystem.Instance.BagInfoObject.GetHeroByGUID(ardin);
            Assert.Equal(2, hero.Level);
            Assert.Equal(250u, hero.CurrentExperience);
            // Trace: gold goes to 800 after paying for the power-up. The used ore is gone from the
            // client's bag, and both materials are gone from the page's cells.
            Assert.Equal(800u, BagSystem.Instance.Gold);
            Assert.Null(BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(ore));
            Assert.DoesNotContain(Cells(page.BagUI), c => c.Data.GUID == ore || c.Data.GUID == crystal);

            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == bag.gameObject, 300));
            HeroDetailPage detail = Detail(bag, ardin);
            // Unlocking the next ability costs 500 gold (800 → 300) and leaves soul at 90.
            detail.OnUpgradeButtonClick();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.transform.childCount > 0, 300));
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Reply());
            Assert.Equal(1, hero.UnlockAbilityIndex);
            Assert.Equal(1, player.FindItem(ardin).UnlockSkillNumber);
            Assert.Equal(300u, BagSystem.Instance.Gold);
            Assert.Equal(90u, BagSystem.Instance.Soul);
            // With the ability unlocked, there is no next-level ability left to show.
            Assert.Null(detail.AbilityInfoUI.NextLevelAbilityInfo);

            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == bag.gameObject, 300));
            detail = Detail(bag, lyra);
            // Lyra's unlock needs more than the 300 gold left, so the no-gold box appears and the
            // server count stays 0.
            detail.OnUpgradeButtonClick();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null
                && Scene.MessageBox.LastPage.name == "id_failed_to_unlock_ability_no_gold_title", 300));
            Assert.Equal(0, player.FindItem(lyra).UnlockSkillNumber);
        }
    
        [Fact]
        public void PowerUpRefusesTooLittleGoldAndAnExactLevelEmptiesTheBar()
        {
            GameServer.Player player = Player;
            ulong ardin = player.Items[0].GUID;
            ulong[] ores = player.Items.Where(i => i.ItemID == 101).Select(i => i.GUID).ToArray();
            // Low gold and 50 starting experience are set on the server, then a fresh login loads
            // them into the client.
            player.Gold = 100;
            player.Items[0].Experience = 50;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            HeroPowerupPage page = Open<HeroPowerupPage>(Scene.Content, "HeroPowerupPage", ardin.ToString());

            Tap(Cell(page.BagUI, ores[0]));
            Tap(Cell(page.BagUI, ores[1]));
            // Two ores cost more than the 100 gold, so the error box appears and no
            // ServerConnection is created for the request.
            page.OnConfirmButtonClicked();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null
                && Scene.MessageBox.LastPage.name == "id_hero_power_up_page_confirm_error_title", 300));
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());
            PageScene.Click(Scene.Box, "m_OKButton");
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage == null, 300));

            // Tapping the second ore again deselects it, leaving one ore.
            Tap(Cell(page.BagUI, ores[1]));
            page.OnConfirmButtonClicked();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Reply());
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            PowerUpAnimationPage animation = Scene.Cover.LastPage.GetComponent<PowerUpAnimationPage>();
            Assert.True(Host.RunUntil(() => animation.IsAnimationFinish, 600));
            Assert.Equal("2", animation.CurLevel.text);
            // One ore brings the hero to exactly level 2, so the bar's fill is 0. The power-up
            // took all 100 gold.
            Assert.Equal(0f, animation.Fill.fillAmount);
            Assert.Equal(0u, player.Gold);
            Assert.Equal(2, player.Items[0].Level);
        }
    }
}
