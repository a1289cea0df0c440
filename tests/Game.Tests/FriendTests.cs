using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Friends and invitations from the server, search and invite, accept and reject,
    /// helpers for a level with the helper's skill, the gold earned by helping.</summary>
    public class FriendTests : SocialHost
    {
        public FriendTests()
        {
            // Each wired button name is the name the tests click; the invited page keeps its
            // reject-all button so the test can check that the button gets hidden.
            var search = PageScene.Prefab<FriendSearchPage>(PathConfig.UI_PAGES_PATH + "FriendSearchPage");
            PageScene.Wire(search, "SearchButton", search.OnSearchButtonClick);
            PageScene.Wire(search, "AddButton", search.AddFriend);
            var invited = ListPage<InvitedFriendListPage>("InvitedListPage");
            invited.RejectAll = PageScene.Wire(invited, "RejectAll", invited.RejectAllInvitation);
            ListPage<FriendListPage>("FriendListPage");
            var level = PageScene.Prefab<LevelFriendPage>(PathConfig.UI_PAGES_PATH + "LevelFriendPage");
            // The level page gets a row window only when its prefab has none.
            if (level.ScrollWindow == null) level.ScrollWindow = Rows(level.transform);
        }

        /// <summary>The page prefab of that name carrying T, its friend list made as the prefab holds it.</summary>
        private static T ListPage<T>(string name) where T : UIPage
        {
            T page = PageScene.Prefab<T>(PathConfig.UI_PAGES_PATH + name);
            // The prefab's own FriendUI is used when it holds one; otherwise a FriendUI child is
            // made, and either way it is stored into the field.
            FriendListUI list = Field<FriendListUI>(page, "FriendUI") ?? PageScene.AssetChild("FriendUI", page.transform).AddComponent<FriendListUI>();
            SetField(page, "FriendUI", list);
            if (list.ScrollWindow == null) list.ScrollWindow = Rows(list.transform);
            return page;
        }

        /// <summary>A list window under the parent, as a prefab holds it, with a friend row template.</summary>
        private static VerticalScrollWindow Rows(Transform parent)
        {
            var window = PageScene.AssetChild("ScrollWindow", parent).AddComponent<VerticalScrollWindow>();
            window.GetComponent<ScrollRect>().content = (RectTransform)PageScene.AssetChild("Content", window.transform).transform;
            window.ItemTemplate = PageScene.AssetChild("Row", window.transform);
            // The template row carries a FriendItem with name and reward texts, plus the Button
            // that Tap clicks.
            Row<FriendItem>(window.ItemTemplate, "PlayerName", "RewardText").ItemButton = window.ItemTemplate.AddComponent<Button>();
            return window;
        }

        private static string[] Names(ScrollWindow list)
        {
            // Names come back in the order the content holds the rows, and the tests compare them
            // as the list order.
            return list.ContentRect.GetComponentsInChildren<FriendItem>().Select(f => f.PlayerName.text).ToArray();
        }

        private static void Tap(ScrollWindow list, string name)
        {
            // Single throws when no row, or more than one row, has that name, so the name must be
            // unique in the list.
            list.Items.Single(i => i.GetComponent<FriendItem>().PlayerName.text == name).GetComponent<Button>().onClick.Invoke();
        }

        private FriendSearchPage Search(string playerID)
        {
            // Reuses the search page when it is already the last page; otherwise opens it from the
            // social page's search button.
            FriendSearchPage page = Scene.Content.LastPage?.GetComponent<FriendSearchPage>() ?? FromSocialPage<FriendSearchPage>("SearchFriendButton").page;
            page.TargetID.text = playerID;
            PageScene.Click(page.gameObject, "SearchButton");
            return page;
        }

        [Fact]
        public void APlayerFoundByIDIsInvitedAndTheInvitedPlayerAcceptsOneAndRejectsTheRest()
        {
            // Cai and Dov each send Bea an invitation right after they are created, so their
            // invitations come before Ann's.
            string bea = NewAccount("Bea"), beaID = PlayerID(bea);
            foreach (string name in new[] { "Cai", "Dov" })
            {
                NewAccount(name);
                Assert.Equal("Success", Request(new RequestOperateInvitedList(beaID, RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE)));
            }
            string ann = PlayerID(NewAccount("Ann"));
            FriendSearchPage search = Search(beaID);
            // The search page shows the searcher's own id, Ann's, while Bea's row loads.
            Assert.Equal(ann, search.PlayerID.text);
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => search.FriendUI.Info != null, 300));
            Assert.Equal("Bea", search.FriendUI.PlayerName.text);
            PageScene.Click(search.gameObject, "AddButton");
            Dialog("id_friend_system_friend_invite_yes_no_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            Dialog("id_friend_system_friend_invite_ok_title", "m_OKButton");

            LogInAs(bea);
            (SocialPage social, InvitedFriendListPage invited) = FromSocialPage<InvitedFriendListPage>("InvitationButton");
            Assert.True(social.InvitedListNewMark.gameObject.activeSelf);
            Assert.Equal("Success", Answer());
            Host.Frame();
            // Invitations are listed in the order they were sent.
            Assert.Equal(new[] { "Cai", "Dov", "Ann" }, Names(invited.FriendUI.ScrollWindow));
            Tap(invited.FriendUI.ScrollWindow, "Ann");
            Dialog("id_friend_system_friend_accept_yes_no_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            Dialog("id_friend_system_friend_accept_ok_title", "m_OKButton");
            Tap(invited.FriendUI.ScrollWindow, "Cai");
            // Answering No on the accept dialog rejects the invitation, which the reject dialog
            // then confirms.
            Dialog("id_friend_system_friend_accept_yes_no_title", "m_NoButton");
            Assert.Equal("Success", Answer());
            Dialog("id_friend_system_friend_reject_ok_title", "m_OKButton");
            Assert.Equal(new[] { "Dov" }, Names(invited.FriendUI.ScrollWindow));
            PageScene.Click(invited.gameObject, "RejectAll");
            Dialog("id_friend_system_friend_reject_all_yes_no_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Empty(Names(invited.FriendUI.ScrollWindow));
            // Rejecting all empties the list and hides the button; on the server no invitation is
            // left, and only Ann became a friend, on both sides.
            Assert.False(invited.RejectAll.gameObject.activeSelf);
            Assert.Empty(Server.FindPlayer(beaID).Invitations);
            Assert.Equal(new[] { ann }, Server.FindPlayer(beaID).Friends);
            Assert.Equal(new[] { beaID }, Server.FindPlayer(ann).Friends);

            Back();
            // After every invitation has been handled, the new mark on the social page is off.
            Assert.False(social.InvitedListNewMark.gameObject.activeSelf);
            Assert.Equal(new[] { "Ann" }, Names(FromSocialPage<FriendListPage>("FriendBoxButton").page.FriendUI.ScrollWindow));
        }

        [Fact]
        public void SearchRefusesABadUnknownOrOwnIDOrAFriendAndADeletedFriendGoesOnBothSides()
        {
            string nia = PlayerID(NewAccount("Nia")), oz = NewAccount("Oz");
            Server.FindPlayer(nia).Friends.Add(PlayerID(oz));
            Server.FindPlayer(PlayerID(oz)).Friends.Add(nia);
            LogInAs(oz);
            // A malformed id and the player's own id are both refused with an error dialog before
            // any connection is made.
            Search("12345678");
            Dialog("id_error", "m_OKButton");
            Search(PlayerID(oz));
            Dialog("id_error", "m_OKButton");
            Assert.Null(Object.FindObjectOfType<ServerConnection>());
            // A well-formed but unknown id does go to the server, and the request fails.
            Search("000000001");
            Assert.Equal("Failure", Answer());
            // An existing friend is found but answered with the already-friend dialog.
            Search(nia);
            Assert.Equal("Success", Answer());
            Dialog("id_friend_system_friend_search_is_friend_already_title", "m_OKButton");

            Back();
            var friends = FromSocialPage<FriendListPage>("FriendBoxButton").page;
            Tap(friends.FriendUI.ScrollWindow, "Nia");
            // Deleting a friend removes each player from the other's list on the server.
            Dialog("id_friend_system_friend_delete_yes_no_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Empty(Names(friends.FriendUI.ScrollWindow));
            Assert.Empty(Server.FindPlayer(nia).Friends);
            Assert.Empty(Server.FindPlayer(PlayerID(oz)).Friends);
        }

        /// <summary>Joy logged in, her starter heroes her team (as the team reply gives it); Hal,
        /// her friend, and Ivy lead hero 8 with one skill unlocked. Returns Hal's and Joy's ids.</summary>
        private (string hal, string joy) Helpers(bool halUsed = false)
        {
            string joy = NewAccount("Joy"), joyID = PlayerID(joy);
            string hal = PlayerID(NewAccount("Hal")), ivy = PlayerID(NewAccount("Ivy"));
            foreach (string id in new[] { hal, ivy })
            {
                GameServer.Player p = Server.FindPlayer(id);
                // Each helper's items are replaced by hero 8 alone, with one skill unlocked.
                p.Items.Clear();
                p.NewItem(8).UnlockSkillNumber = 1;
            }
            Server.FindPlayer(joyID).Friends.Add(hal);
            Server.FindPlayer(hal).Friends.Add(joyID);
            // With halUsed set, Joy has already used Hal as a helper.
            if (halUsed) Server.FindPlayer(joyID).UsedHelpers.Add(hal);
            LogInAs(joy);
            var team = new ReplyTeamSchema();
            team.TeamList.Add(new TeamSchema());
            foreach (HeroInfo hero in BagSystem.Instance.BagInfoObject.HeroList) team.TeamList[0].MemberList.Add(new TeamMemberSchema { GUID = hero.GUID });
            while (team.TeamList[0].MemberList.Count < 6) team.TeamList[0].MemberList.Add(new TeamMemberSchema());
            PageScene.Deliver(PacketIDType.REPLY_TEAM_INFO, team);
            // The team system only becomes ready after the delivered reply has been processed over
            // frames.
            Assert.True(Host.RunUntil(() => TeamSystem.Instance.IsTeamSystemReady, 300));
            return (hal, joyID);
        }

        /// <summary>LevelFriendPage for level 2 of the first act, its helper list answered.</summary>
        private LevelFriendPage HelperPage()
        {
            // The pushed page's argument picks the level, which the test then expects to be level
            // 2 in LevelSystem.
            LevelSystem.Instance.LevelID = "1-1-1";
            var page = Push<LevelFriendPage>("LevelFriendPage", "0-1-1-2");
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => page.IsInitialized, 300));
            return page;
        }

        private static TeamInfo.MemberInfo HelperMember()
        {
            TeamInfo team = TeamSystem.Instance.GetActiveTeam();
            // Scans every slot of the active team and gives null when no slot holds a helper.
            return Enumerable.Range(0, team.MemberCount).Select(team.GetMemberInfoBySlotIndex).FirstOrDefault(m => m != null && m.IsHelper);
        }

        [Fact]
        public void LevelFriendPageListsHelpersAndThePickedHelpersSkillIsKept()
        {
            string hal = Helpers().hal;
            LevelFriendPage page = HelperPage();
            Assert.Equal(2, LevelSystem.Instance.Level.id);
            var rows = page.ScrollWindow.Items.Select(i => i.GetComponent<FriendItem>()).ToDictionary(f => f.PlayerName.text);
            Assert.Equal(new[] { "Hal", "Ivy" }, rows.Keys.OrderBy(n => n));
            // The friend helper offers 100 gold and the stranger 50.
            Assert.Equal("100", rows["Hal"].RewardText.text);
            Assert.Equal("50", rows["Ivy"].RewardText.text);

            var battle = PageScene.Prefab<GoBattlePage>(PathConfig.UI_PAGES_PATH + "GoBattlePage");
            // The go-battle prefab gets a team row template only if it lacks one.
            battle.TeamUI.ScrollWindow.ItemTemplate ??= PageScene.AssetChild("Team", battle.transform);
            Tap(page.ScrollWindow, "Hal");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            // Tapping a helper pushes a GoBattlePage named after the helper's id.
            Assert.Equal(hal, Scene.Content.LastPage.name);
            Assert.NotNull(Scene.Content.LastPage.GetComponent<GoBattlePage>());

            // No page of the code opens the skill page: the host does, with the helper's id.
            var skill = PageScene.Prefab<SelectHelperSkillPage>(PathConfig.UI_PAGES_PATH + "SelectHelperSkillPage");
            // Missing gem images are filled in so that the ability info has an image for every
            // gem.
            for (int i = 0; i < skill.AbilityInfoUI.Gems.Length; i++)
                skill.AbilityInfoUI.Gems[i] ??= PageScene.AssetChild("Gem", skill.AbilityInfoUI.transform).AddComponent<Image>();
            PageScene.Wire(skill, "RightArrow", skill.SelectRightAbility);
            PageScene.Wire(skill, "BtnSetSkill", skill.SetAbility);
            var select = Push<SelectHelperSkillPage>("SelectHelperSkillPage", "SelectHelperSkillPage", new System.Collections.ArrayList { hal });
            PageScene.Click(select.gameObject, "RightArrow");
            // One click on the right arrow selects the second ability, index 1.
            Assert.Equal(1, select.AbilityIndex);
            PageScene.Click(select.gameObject, "BtnSetSkill");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            Assert.Equal(hal, Scene.Content.LastPage.name);
            // Setting the skill returns to the go-battle page and stores index 1 on the helper
            // member; clearing the helper and assigning it again keeps that index.
            Assert.Equal(1, HelperMember().SelectAbilityIndex);
            TeamSystem.Instance.ClearHelperFromTeams();
            Assert.Null(HelperMember());
            TeamSystem.Instance.AssignHelperToTeams(FriendSystem.Instance.GetHelper(hal));
            Assert.Equal(1, HelperMember().SelectAbilityIndex);
        }

        [Fact]
        public void AUsedHelperIsLeftOutUntilTheWakeUpAdResetsTheUsedHelpers()
        {
            string joy = Helpers(halUsed: true).joy;
            LevelFriendPage page = HelperPage();
            // Hal, already used, is left out of the list, and the content's right button offers
            // the wake-up.
            Assert.Equal(new[] { "Ivy" }, Names(page.ScrollWindow));
            Assert.True(Scene.Content.RightButton.activeSelf);
            Scene.Content.RightButton.GetComponent<Button>().onClick.Invoke();
            Dialog("id_wake_up_friend_title", "m_YesButton");
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Equal(new[] { "Hal", "Ivy" }, Names(page.ScrollWindow).OrderBy(n => n));
            // After the wake-up both helpers are listed again, and the server's list of used
            // helpers is empty.
            Assert.Empty(Server.FindPlayer(joy).UsedHelpers);
        }

        [Fact]
        public void GoldEarnedByHelpingIsPaidAtTheNextLogin()
        {
            string kim = NewAccount("Kim");
            GameServer.Player player = Server.FindPlayer(PlayerID(kim));
            NewAccount("Lee");
            // Lee, a stranger to Kim, enters a level with Kim's leader as the helper.
            var helper = new FriendInfo(new DetailFriendDataSchema { PlayerID = player.PlayerID });
            // The level is entered with only the helper's PlayerID filled in.
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestEnterLevel("1-1-1-1", helper))));
            LogInAs(kim);
            // Kim is paid 50 for one help to a stranger and none to a friend, and the gold lands
            // in both the bag and the server record.
            Assert.Equal(new[] { 50, 0, 1 }, new[] { PlayerSystem.Instance.RewardGold, PlayerSystem.Instance.HelpFriendCount, PlayerSystem.Instance.HelpAdvanturerCount });
            Assert.Equal(1050u, BagSystem.Instance.BagInfoObject.Gold);
            Assert.Equal(1050u, player.Gold);
            PlayerSystem.Instance.ShowRewards();
            // Confirming the reward dialog clears the pending reward, so the next login reports 0.
            Dialog("id_friend_system_friend_reward_ok_title", "m_OKButton");
            LogInAs(kim);
            Assert.Equal(0, PlayerSystem.Instance.RewardGold);
        }

        [Fact]
        public void AnEmptyReplyLeavesTheNextReplyOfItsKindApplied()
        {
            // The first player's collection is empty; the next login's lists Max as a stranger.
            string max = PlayerID(NewAccount("Max"));
            string ned = NewAccount("Ned"), nedID = PlayerID(ned);
            // Ned's login lists Max as its only stranger.
            Assert.Equal(new[] { max }, FriendSystem.Instance.Strangers.Select(f => f.PlayerID));

            LogInAs(ned);
            (SocialPage social, InvitedFriendListPage invited) = FromSocialPage<InvitedFriendListPage>("InvitationButton");
            Assert.Equal("Success", Answer());
            Host.Frame();
            // The first invitation reply is empty.
            Assert.Empty(Names(invited.FriendUI.ScrollWindow));
            Back();
            // An invitation added on the server afterwards must appear when the page is opened
            // again.
            Server.FindPlayer(nedID).Invitations.Add(max);
            invited = FromSocialPage<InvitedFriendListPage>("InvitationButton").page;
            Assert.Equal("Success", Answer());
            Host.Frame();
            Assert.Equal(new[] { "Max" }, Names(invited.FriendUI.ScrollWindow));
        }
    }
}
