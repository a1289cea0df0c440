/*
 * Each test sets up the account's items on the in-process server and logs in again so the client
 * bag matches. It then drives BagPage by its own handlers and by the taps and long presses from
 * BagHost. Wherever the page sends a request, Reply plays that connection, and the test checks
 * both the server's player and the client's BagSystem. The sell tests go through sell mode, the
 * confirm box and its yes button; a refused or timed-out sale must end on ReloginPage with the
 * item kept.
 */
using System.Linq;
using System.Net.Sockets;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 13 and 14: the bag page (browse, filter, sort, menus, detail pages, locks) and
    /// selling.</summary>
    public class BagTests : BagHost
    {
        /// <summary>
        /// Item ids of the visible cells of one card type, in grid order, so a sort or filter is
        /// checked by the order the cells actually show.
        /// </summary>
        private uint[] Shown(BagPage page, UICardItem.CardItemType type)
        {
            return Cells(page.BagUI).Where(c => c.Data.Type == type).Select(c => c.Data.ItemID).ToArray();
        }

        [Fact]
        public void BagListsFiltersSortsAndOpensMenusAndDetailsAndSendsTheLock()
        {
            // Ardin (1) at level 3 and Tess (3) at level 2, then a login brings the bag as it stands.
            GameServer.Player player = Player;
            player.Items[0].Level = 3;
            player.Items[0].Experience = 350;
            player.Items[2].Level = 2;
            player.Items[2].Experience = 150;
            // The constructor already waited for the bag sent at account creation, so these
            // server-side changes only reach the client through a fresh login.
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));

            BagPage page = Open<BagPage>(Scene.Content, "BagPage");
            // Seven items: three heroes, three materials and one equipment, as the next check
            // lists, after which empty blocks fill the grid.
            Assert.Equal("7/50", page.BagItemCount.text);
            // Order follows the levels set above: hero 1 at level 3, hero 3 at level 2, then the
            // untouched hero 2.
            Assert.Equal(new uint[] { 1, 3, 2 }, Shown(page, UICardItem.CardItemType.Hero));
            Assert.Equal(new[] { "Hero", "Hero", "Hero", "Material", "Material", "Material", "Equipment", "EmptyBlock" },
                Cells(page.BagUI).Take(8).Select(c => c.Data.Type.ToString()));

            // The header's right button is what shows the sort option panel; picking an entry
            // hides it again.
            Scene.Content.RightButton.GetComponent<PageEdgeButtonGroup>().OnRightButtonClick();
            Assert.True(page.SortOption.activeSelf);
            // Entries 0 to 2 filter the grid: 0 leaves three items, 1 only equipment 201, 2 the
            // three materials with 102 ahead of both 101s.
            page.OnSortItemClick(0);
            Assert.False(page.SortOption.activeSelf);
            Assert.Equal(3, Cells(page.BagUI).Count(c => !c.Data.IsEmptyItem));
            page.OnSortItemClick(1);
            Assert.Equal(new uint[] { 201 }, Cells(page.BagUI).Where(c => !c.Data.IsEmptyItem).Select(c => c.Data.ItemID));
            page.OnSortItemClick(2);
            Assert.Equal(new uint[] { 102, 101, 101 }, Shown(page, UICardItem.CardItemType.Material));
            Assert.Equal(3, Cells(page.BagUI).Count(c => !c.Data.IsEmptyItem));
            // Entry 3 is clicked before the loop and its result is not checked; the loop below
            // then compares hero order against all three heroes.
            page.OnSortItemClick(3);

            // Each pair checks only as many leading heroes as it lists, so the cost entry checks
            // just that hero 2 comes first.
            var orders = new (BagUI.SortType, uint[])[]
            {
                (BagUI.SortType.SORT_BY_LEVEL, new uint[] { 1, 3, 2 }), (BagUI.SortType.SORT_BY_EXP, new uint[] { 1, 3, 2 }),
                (BagUI.SortType.SORT_BY_RARITY, new uint[] { 2, 1, 3 }), (BagUI.SortType.SORT_BY_HP, new uint[] { 1, 3, 2 }),
                (BagUI.SortType.SORT_BY_POWER, new uint[] { 1, 3, 2 }), (BagUI.SortType.SORT_BY_CLASS, new uint[] { 1, 2, 3 }),
                (BagUI.SortType.SORT_BY_WEAPON, new uint[] { 1, 3, 2 }), (BagUI.SortType.SORT_BY_COST, new uint[] { 2 }),
            };
            foreach (var (sort, heroes) in orders)
            {
                // Entry 4 opens SortTypePage on the Cover system rather than on Content.
                page.OnSortItemClick(4);
                Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle, 300));
                Scene.Cover.LastPage.GetComponent<SortTypePage>().OnSortButtonClick((int)sort);
                Assert.Equal(heroes, Shown(page, UICardItem.CardItemType.Hero).Take(heroes.Length));
                // Waiting for the cover to empty makes the next pass read a newly opened
                // SortTypePage, not the one closing.
                Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage == null, 300));
            }

            ulong lyra = player.Items[1].GUID;
            // A tap opens ItemMenuPage on the cover with the cell's GUID as its page id; for a
            // hero it shows the hero panel only.
            Tap(Cell(page.BagUI, lyra));
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle, 300));
            ItemMenuPage menu = Scene.Cover.LastPage.GetComponent<ItemMenuPage>();
            Assert.Equal(lyra.ToString(), menu.PageID);
            Assert.True(menu.HeroInfoUI.gameObject.activeSelf);
            Assert.False(menu.ItemInfoUI.gameObject.activeSelf);
            menu.OnCancelButtonClicked();
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage == null, 300));
            Tap(Cell(page.BagUI, player.Items.Single(i => i.ItemID == 201).GUID));
            // The wait also needs a page present, because the cover has just been emptied by the
            // cancel above.
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage != null, 300));
            menu = Scene.Cover.LastPage.GetComponent<ItemMenuPage>();
            Assert.True(menu.EquipmentInfoUI.gameObject.activeSelf);
            Assert.False(menu.HeroInfoUI.gameObject.activeSelf || menu.Detail.gameObject.activeSelf);
            menu.OnCancelButtonClicked();
            Assert.True(Host.RunUntil(() => Scene.Cover.IsIdle && Scene.Cover.LastPage == null, 300));

            // Holding for 40 frames makes a long press, which pushes HeroDetailPage on Content
            // instead of the menu.
            LongPress(Cell(page.BagUI, lyra));
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            HeroDetailPage detail = Scene.Content.LastPage.GetComponent<HeroDetailPage>();
            // The detail page holds the bag's own hero object, so the lock toggle changes the
            // client's copy directly.
            Assert.Same(BagSystem.Instance.BagInfoObject.GetHeroByGUID(lyra), detail.HeroInfo);
            detail.HeroInfoUI.SwitchLockStatus();
            // The lock is only sent when the page is left: Back makes the request that Reply
            // plays, after which the server's item is locked.
            Scene.BackButton.onClick.Invoke();
            Assert.Equal("Success", Reply());
            Assert.True(player.Items[1].Locked);
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == page.gameObject, 300));

            ulong ore = player.Items.First(i => i.ItemID == 101).GUID;
            LongPress(Cell(page.BagUI, ore));
            // The wait needs a page other than the bag page, since Content already rests on the
            // bag page when idle.
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != page.gameObject, 300));
            ItemDetailPage itemDetail = Scene.Content.LastPage.GetComponent<ItemDetailPage>();
            Assert.Equal(ore, itemDetail.ItemData.GUID);
            itemDetail.ItemInfoUI.SwitchLockStatus();
            Scene.BackButton.onClick.Invoke();
            Assert.Equal("Success", Reply());
            Assert.True(player.FindItem(ore).Locked);
        }
    
        [Fact]
        public void SellingTheChosenItemsRemovesThemAndAddsTheirGoldAndSoul()
        {
            GameServer.Player player = Player;
            ulong[] ores = player.Items.Where(i => i.ItemID == 101).Select(i => i.GUID).ToArray();
            ulong crystal = player.Items.Single(i => i.ItemID == 102).GUID;
            // Locked on the server before the login, so the client sees this ore as locked.
            player.FindItem(ores[1]).Locked = true;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            BagPage page = Open<BagPage>(Scene.Content, "BagPage");

            Scene.Content.SellButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // In sell mode the count text shows chosen items against the limit of 8.
            Assert.True(Host.RunUntil(() => page.Confirm.gameObject.activeSelf && page.BagItemCount.text == "0/8", 300));
            Tap(Cell(page.BagUI, ores[1]));
            Tap(Cell(page.BagUI, player.Items[0].GUID));
            // Tapping the locked ore or a hero chooses nothing.
            Assert.Equal("0/8", page.BagItemCount.text);
            Tap(Cell(page.BagUI, ores[0]));
            Tap(Cell(page.BagUI, crystal));
            Assert.Equal("2/8", page.BagItemCount.text);

            page.OnConfirmButtonClick();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.transform.childCount > 0, 300));
            // Sale value of the two chosen items, one ore and one crystal.
            Assert.Equal("+400", page.SellGoldAmount.text);
            Assert.Equal("+20", page.SellSoulAmount.text);
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Reply());
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            // 1400 gold and 120 soul after adding 400 and 20 mean the account held 1000 and 100
            // before.
            Assert.Equal(1400u, BagSystem.Instance.Gold);
            Assert.Equal(120u, BagSystem.Instance.Soul);
            Assert.Null(BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(ores[0]));
            Assert.Null(player.FindItem(crystal));
            Assert.DoesNotContain(Cells(page.BagUI), c => c.Data.GUID == ores[0] || c.Data.GUID == crystal);
            // The sold items are gone and the chosen count is back to zero.
            Assert.Equal("0/8", page.BagItemCount.text);
        }
    
        /// <summary>The bag page in sell mode with the first ore chosen; that ore's id.</summary>
        private BagPage ChooseAnOreToSell(out ulong ore)
        {
            ore = Player.Items.First(i => i.ItemID == 101).GUID;
            BagPage page = Open<BagPage>(Scene.Content, "BagPage");
            // Sell mode is entered through the page's handler rather than the header's sell
            // button.
            page.OnSellButtonClick();
            Assert.True(Host.RunUntil(() => page.Confirm.gameObject.activeSelf && page.BagItemCount.text == "0/8", 300));
            Tap(Cell(page.BagUI, ore));
            return page;
        }

        [Fact]
        public void ASaleTheServerRefusesSendsThePlayerToLogInAgain()
        {
            BagPage page = ChooseAnOreToSell(out ulong ore);
            // Locked on the server only after the client chose the ore, so the client sends a sale
            // the server refuses.
            Player.FindItem(ore).Locked = true;
            page.OnConfirmButtonClick();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            PageScene.Click(Scene.Box, "m_YesButton");
            Assert.Equal("Success", Reply());
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage.name == "ReloginPage", 300));
            // The refused sale removes the ore neither on the server nor in the client bag.
            Assert.NotNull(Player.FindItem(ore));
            Assert.NotNull(BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(ore));
        }

        [Fact]
        public void ASaleThatTimesOutSendsThePlayerToLogInAgain()
        {
            BagPage page = ChooseAnOreToSell(out _);
            page.OnConfirmButtonClick();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            // While the listener from SilentServer runs, the sale's connection ends with TimeOut;
            // finally stops it even when an assert fails.
            TcpListener silent = SilentServer();
            try
            {
                PageScene.Click(Scene.Box, "m_YesButton");
                Assert.Equal("TimeOut", Reply());
            }
            finally
            {
                silent.Stop();
            }
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage.name == "ReloginPage", 300));
        }
    }
}
