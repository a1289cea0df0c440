/*
 * Tests the team-editing flow, the helper's skill cache and equipment stats against the server
 * record `Player` and the client copies in `TeamSystem` and `BagSystem`, using helpers inherited
 * from `BagHost`. Pages are driven by calling pointer handlers and button callbacks directly. Each
 * action that changes pages is followed by `Host.RunUntil` on the page stack, so state is read
 * only after the switch settles. Some tests edit `Player` and log in again so the client reloads
 * from it. The helper and equipment tests call `TeamSystem`, `FriendInfo` and delivered packets
 * without the page flow.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Editing teams, their members from the bag, the sync, the helper's skill and
    /// equipment.</summary>
    public class TeamTests : BagHost
    {
        /// <summary>A tap on a member slot; a blocked slot's detector is off and gets no events.</summary>
        private static void Tap(Image member)
        {
            // Returning early on a disabled detector leaves a blocked slot untouched, as a real
            // tap would, instead of firing its handlers anyway.
            if (!member.GetComponent<ClickDetector>().isActiveAndEnabled) return;
            // Down and up share one event with clickCount 1 and the slot as pointerPress, so the
            // detector sees one completed tap on that object.
            var tap = new PointerEventData(EventSystem.current) { clickCount = 1, pointerPress = member.gameObject };
            member.GetComponent<ClickDetector>().OnPointerDown(tap);
            member.GetComponent<ClickDetector>().OnPointerUp(tap);
        }

        [Fact]
        public void EditTeamSwitchesTeamsAndTheMemberPagePutsHeroesInAndOutAndLeavingSyncs()
        {
            GameServer.Player player = Player;
            // Items 1, 2 and 0 are the first three members of the team shown after the swipe, in
            // slot order, as the slot assertion below checks.
            ulong lyra = player.Items[1].GUID, tess = player.Items[2].GUID, ardin = player.Items[0].GUID;
            Menu.SwitchPage("EditTeamPage");
            // Waits until the stack is idle with a page shown, so the EditTeamPage lookup finds
            // the newly opened page.
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != null, 300));
            EditTeamPage page = Scene.Content.LastPage.GetComponent<EditTeamPage>();
            Assert.Equal(0, page.TeamUI.CurrentTeamIndex);

            EditTeamItem shown = page.TeamUI.ScrollWindow.ContentRect.GetChild(0).GetComponent<EditTeamItem>();
            // A press at x=800 released at x=100 is a 700-unit leftward drag, which the slide
            // detector takes as a swipe from team 0 to team 1.
            shown.SlideDetector.OnPointerDown(new PointerEventData(null) { position = new Vector2(800f, 0f) });
            shown.SlideDetector.OnPointerUp(new PointerEventData(null) { position = new Vector2(100f, 0f) });
            Assert.True(Host.RunUntil(() => page.TeamUI.CurrentTeamIndex == 1, 300));
            // The swipe changes the active team in TeamSystem, not only the displayed one.
            Assert.Equal(1, TeamSystem.Instance.ActiveTeamIndex);
            Assert.Same(TeamSystem.Instance.TeamList[1], page.TeamUI.CurrentTeam);

            page.OnClickEditTeamButton();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != page.gameObject, 300));
            TeamMemberPage members = Scene.Content.LastPage.GetComponent<TeamMemberPage>();
            TeamInfo team = members.Team;
            Assert.Equal(new[] { lyra, tess, ardin }, Enumerable.Range(0, 3).Select(i => team.GetMemberInfoBySlotIndex(i).GUID));
            // Tapping slot 2 and then the bag's CleanItem cell empties that slot.
            Tap(members.Members[2]);
            Tap(Cells(members.BagUI).First(c => c.Data.Type == UICardItem.CardItemType.CleanItem));
            Assert.Null(team.GetHeroBySlotIndex(2));
            // Tapping Ardin's bag cell and then slot 3 places him there, leaving slot 2 empty.
            Tap(Cell(members.BagUI, ardin));
            Tap(members.Members[3]);
            Assert.Equal(ardin, team.GetMemberInfoBySlotIndex(3).GUID);

            // Going back and then switching to BagPage sends the edited team to the server, and
            // Reply gives the server's answer.
            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == page.gameObject, 300));
            Menu.SwitchPage("BagPage");
            Assert.Equal("Success", Reply());
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage.GetComponent<BagPage>() != null, 300));
            Assert.Equal(1, player.MainTeam);
            // The server team has six slots, with 0 for an empty one: Lyra, Tess, empty, Ardin,
            // empty, empty.
            Assert.Equal(new ulong[] { lyra, tess, 0, ardin, 0, 0 }, player.Teams[1].MemberList.Select(m => m.GUID));
            Assert.Same(team, TeamSystem.Instance.GetActiveTeam());
            // After a successful sync, the temporary team copy is dropped and TempActiveTeamIndex
            // returns to -1.
            Assert.Null(team.TempTeam);
            Assert.Equal(-1, TeamSystem.Instance.TempActiveTeamIndex);
        }
    
        [Fact]
        public void OfTwoTeamsTheSecondAsMainIsTheOneShown()
        {
            // Keeps two server teams and marks the second as main, then logs in again so
            // TeamSystem reloads them with index 1 active.
            Player.Teams = Player.Teams.Take(2).ToList();
            Player.MainTeam = 1;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(Host.RunUntil(() => TeamSystem.Instance.IsTeamSystemReady && TeamSystem.Instance.ActiveTeamIndex == 1, 300));
            Menu.SwitchPage("EditTeamPage");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != null, 300));
            var window = (FixedHorizontalScrollWindow)Scene.Content.LastPage.GetComponent<EditTeamPage>().TeamUI.ScrollWindow;
            // The scroll window must open on the item at CurrentItemIndex showing TeamList[1], not
            // on the first team.
            Assert.Same(TeamSystem.Instance.TeamList[1], window.ContentRect.GetChild(window.CurrentItemIndex).GetComponent<EditTeamItem>().Team);
        }

        [Fact]
        public void ATeamOverTheCostLimitIsRefusedOnLeavingAndNotSynced()
        {
            // Cost is lowered to 8 before login, so the swapped team below is expected to be
            // refused when leaving.
            Player.Cost = 8;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady && TeamSystem.Instance.IsTeamSystemReady));
            Menu.SwitchPage("EditTeamPage");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != null, 300));
            EditTeamPage page = Scene.Content.LastPage.GetComponent<EditTeamPage>();
            page.OnClickEditTeamButton();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage != page.gameObject, 300));
            TeamMemberPage members = Scene.Content.LastPage.GetComponent<TeamMemberPage>();
            // Tapping slot 1 and then slot 2 swaps them, putting item 2's hero in slot 1.
            Tap(members.Members[1]);
            Tap(members.Members[2]);
            Assert.Equal(Player.Items[2].GUID, members.Team.GetMemberInfoBySlotIndex(1).GUID);
            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle && Scene.Content.LastPage == page.gameObject, 300));

            Menu.SwitchPage("BagPage");
            // Leaving now opens the "id_error" box instead of creating a ServerConnection. The
            // stack returns to the edit page, and the server team still has item 1 in slot 1.
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_error", Scene.MessageBox.LastPage.name);
            Assert.Empty(Object.FindObjectsOfType<ServerConnection>());
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            Assert.Same(page.gameObject, Scene.Content.LastPage);
            Assert.Equal(Player.Items[1].GUID, Player.Teams[0].MemberList[1].GUID);
        }

        [Fact]
        public void TheChosenHelperSkillIsKeptAndCachedForTheFriend()
        {
            var friend = new FriendInfo(new DetailFriendDataSchema { PlayerID = "123456789", ItemID = 2, UnitLevel = 1, UnlockSkillNumber = 1 });
            TeamSystem teams = TeamSystem.Instance;
            teams.AssignHelperToTeams(friend);
            teams.SetHelperSkill(0);
            teams.CacheFriendSelectSkill();
            // The whole stored PlayerPrefs value is compared as it stands.
            Assert.Equal("123456789:2:0::0::0", PlayerPrefs.GetString("FRIEND_CACHE_SKILL_INDEX"));
            Assert.All(teams.TeamList, t => Assert.Equal(0, Helper(t).SelectAbilityIndex));

            // Clearing removes the helper from every team. After the same friend is reassigned,
            // every team is expected to show skill index 0 again.
            teams.ClearHelperFromTeams();
            Assert.Null(teams.TeamList.Select(Helper).FirstOrDefault(m => m != null));
            teams.AssignHelperToTeams(friend);
            Assert.All(teams.TeamList, t => Assert.Equal(0, Helper(t).SelectAbilityIndex));
        }

        private static TeamInfo.MemberInfo Helper(TeamInfo team)
        {
            // Scans slots 0 to NumHeroes-1 and skips empty slots, which give null. It returns the
            // first member flagged IsHelper, or null if there is none.
            return Enumerable.Range(0, TeamInfo.NumHeroes).Select(team.GetMemberInfoBySlotIndex).FirstOrDefault(m => m != null && m.IsHelper);
        }

        [Fact]
        public void AHelpersEquipmentAddsItsPropertiesOnceAndItsCriticalRateHitsAtThatRate()
        {
            var bare = new FriendInfo(new DetailFriendDataSchema { PlayerID = "7", ItemID = 1, UnitLevel = 1 });
            var data = new DetailFriendDataSchema { PlayerID = "7", ItemID = 1, UnitLevel = 1, EquipmentID = 201, EquipmentLevel = 1, EquipmentData = new EquipmentDataSchema() };
            data.EquipmentData.PropertyIDList.Add(1);
            data.EquipmentData.PropertyIDList.Add(3);
            HeroInfo helper = new FriendInfo(data).LeaderHeroInfo;
            // Equipment with properties 1 and 3 adds 100 HP over the same friend without
            // equipment; 100 is the first property's amount checked below.
            Assert.Equal(bare.LeaderHeroInfo.HP + 100, helper.HP);

            // The blade's 5% critical rate: about 500 of 10000 reads are critical (the 0..98
            // roll gave about 600).
            Random.InitState(1);
            // Each read of Critical rolls again. Random.InitState(1) makes the count repeatable,
            // and 400 to 560 brackets the expected 500 reads.
            Assert.InRange(Enumerable.Range(0, 10000).Count(i => helper.Critical > 1f), 400, 560);

            // The content's amounts read the same on a device whose decimal mark is a comma.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Under de-DE the decimal mark is a comma, so a culture-dependent parse of "0.05"
            // would not give 0.05. The amounts must still come out as 100 and 0.05.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(new[] { 100f, 0.05f }, new FriendInfo(data).LeaderHeroInfo.EquipmentInfoObject.FieldPropertyList.Select(p => p.Amount));
            }
            finally
            {
                // Restores the culture so later tests parse numbers as before.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EquippingAndUnequippingChangesTheHerosStats()
        {
            GameServer.Player player = Player;
            ulong ardin = player.Items[0].GUID, blade = player.Items.Single(i => i.ItemID == 201).GUID;
            HeroInfo hero = BagSystem.Instance.BagInfoObject.GetHeroByGUID(ardin);
            EquipmentInfo equipment = BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(blade);
            // 350 is Ardin's HP without equipment; the blade brings it to 450.
            Assert.Equal(350, hero.HP);

            // Delivering the reply packets applies them directly, without the client sending a
            // request first.
            PageScene.Deliver(PacketIDType.REPLY_EQUIPMENT, new RequestEquipSchema { CharacterGUID = ardin, EquipmentGUID = blade });
            Assert.Equal(450, hero.HP);
            Assert.Same(hero, equipment.Owner);
            Assert.Equal(blade, hero.EquipmentGUID);
            PageScene.Deliver(PacketIDType.REPLY_UNEQUIPMENT, new RequestUnequipSchema { ItemGUID = blade });
            Assert.Equal(350, hero.HP);
            Assert.Null(equipment.Owner);

            // Setting EquipmentGUID on the server record and logging in again checks that
            // equipment is applied at load, with the detail page showing 450.
            player.Items[0].EquipmentGUID = blade;
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            HeroDetailPage detail = Open<HeroDetailPage>(Scene.Content, "HeroDetailPage", ardin.ToString());
            Assert.Equal("450", detail.HeroInfoUI.HP.text);
            Assert.Equal(blade, detail.HeroInfo.EquipmentInfoObject.GUID);
        }
    }
}
