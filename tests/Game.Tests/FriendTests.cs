using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 23: friends and invitations from the server, search and invite, accept and reject,
    /// helpers for a level with the helper's skill, the gold earned by helping.</summary>
    public class FriendTests : SocialHost
    {
        /// <summary>The page prefab of that name carrying T, its friend list made as the prefab holds it.</summary>
        private static T ListPage<T>(string name) where T : UIPage
        {
            T page = PageScene.Prefab<T>(PathConfig.UI_PAGES_PATH + name);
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
            Row<FriendItem>(window.ItemTemplate, "PlayerName", "RewardText").ItemButton = window.ItemTemplate.AddComponent<Button>();
            return window;
        }

        private static string[] Names(Component list)
        {
            return list.GetComponentsInChildren<FriendItem>().Where(f => f.Info != null).Select(f => f.PlayerName.text).ToArray();
        }

        private static void Tap(FriendListUI list, string name)
        {
            list.ScrollWindow.Items.Single(i => i.GetComponent<FriendItem>().PlayerName.text == name).GetComponent<Button>().onClick.Invoke();
        }

        private static TeamInfo.MemberInfo HelperMember()
        {
            TeamInfo team = TeamSystem.Instance.GetActiveTeam();
            return Enumerable.Range(0, team.MemberCount).Select(team.GetMemberInfoBySlotIndex).FirstOrDefault(m => m != null && m.IsHelper);
        }

        [Fact]
        public void APlayerFoundByIDIsInvitedAndTheInvitedPlayerAcceptsOneAndRejectsTheRest()
        {
            string bea = NewAccount("Bea"), beaID = PlayerID(bea);
            foreach (string name in new[] { "Cai", "Dov" })
            {
                NewAccount(name);
                Assert.Equal("Success", Request(new RequestOperateInvitedList(beaID, RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE)));
            }
            string ann = PlayerID(NewAccount("Ann"));

            var search = PageScene.Prefab<FriendSearchPage>(PathConfig.UI_PAGES_PATH + "FriendSearchPage");
            PageScene.Wire(search, "SearchButton", search.OnSearchButtonClick);
            PageScene.Wire(search, "AddButton", search.AddFriend);
            FriendSearchPage page = Push<FriendSearchPage>("FriendSearchPage");
            Assert.Equal(ann, page.PlayerID.text);
            page.TargetID.text = beaID;
            PageScene.Click(page.gameObject, "SearchButton");
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => page.FriendUI.Info != null, 300));
            Assert.Equal("Bea", page.FriendUI.PlayerName.text);
            PageScene.Click(page.gameObject, "AddButton");
            Dialog(null, "m_YesButton");
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_friend_system_friend_invite_ok_title", Scene.MessageBox.LastPage.name);

            LogInAs(bea);
            Assert.True(Host.RunUntil(() => FriendSystem.Instance.IsReady, 300));
            Assert.Equal(new[] { "Cai", "Dov", "Ann" }, FriendSystem.Instance.InvitedList.Select(f => f.PlayerName));
            var invitedPrefab = ListPage<InvitedFriendListPage>("InvitedListPage");
            invitedPrefab.RejectAll = PageScene.Wire(invitedPrefab, "RejectAll", invitedPrefab.RejectAllInvitation);
            var invited = Push<InvitedFriendListPage>("InvitedListPage");
            Assert.Equal("Success", Answer());
            Host.Frames(2);
            Assert.Equal(new[] { "Cai", "Dov", "Ann" }, Names(invited.FriendUI));

            Tap(invited.FriendUI, "Ann");
            Dialog(null, "m_YesButton");
            Assert.Equal("Success", Answer());
            Dialog(null, "m_OKButton");
            Tap(invited.FriendUI, "Cai");
            Dialog(null, "m_NoButton");
            Assert.Equal("Success", Answer());
            Dialog(null, "m_OKButton");
            Assert.Equal(new[] { "Dov" }, Names(invited.FriendUI));
            PageScene.Click(invited.gameObject, "RejectAll");
            Dialog(null, "m_YesButton");
            Assert.Equal("Success", Answer());
            Host.Frames(2);
            Assert.Empty(Names(invited.FriendUI));
            Assert.False(invited.RejectAll.gameObject.activeSelf);
            Assert.Empty(Server.FindPlayer(beaID).Invitations);
            Assert.Equal(new[] { ann }, Server.FindPlayer(beaID).Friends);
            Assert.Equal(new[] { beaID }, Server.FindPlayer(ann).Friends);

            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            ListPage<FriendListPage>("FriendListPage");
            var fl = Push<FriendListPage>("FriendListPage");
            Assert.Equal(new[] { "Ann" }, Names(fl.FriendUI));
        }
    
        [Fact]
        public void LevelFriendPageListsHelpersAndThePickedHelpersSkillIsKept()
        {
            string joy = NewAccount("Joy"), joyID = PlayerID(joy);
            string hal = PlayerID(NewAccount("Hal")), ivy = PlayerID(NewAccount("Ivy"));
            foreach (string id in new[] { hal, ivy })
            {
                GameServer.Player p = Server.FindPlayer(id);
                p.Items.Clear();
                p.NewItem(8).UnlockSkillNumber = 1;
            }
            Server.FindPlayer(joyID).Friends.Add(hal);
            Server.FindPlayer(hal).Friends.Add(joyID);
            LogInAs(joy);
            Assert.True(Host.RunUntil(() => BagSystem.Instance.IsReady && FriendSystem.Instance.IsReady, 300));
            var team = new ReplyTeamSchema();
            team.TeamList.Add(new TeamSchema());
            foreach (HeroInfo hero in BagSystem.Instance.BagInfoObject.HeroList) team.TeamList[0].MemberList.Add(new TeamMemberSchema { GUID = hero.GUID });
            while (team.TeamList[0].MemberList.Count < 6) team.TeamList[0].MemberList.Add(new TeamMemberSchema());
            PageScene.Deliver(PacketIDType.REPLY_TEAM_INFO, team);
            Assert.True(Host.RunUntil(() => TeamSystem.Instance.IsTeamSystemReady, 300));

            LevelSystem.Instance.LevelID = "1-1-1";
            var prefab = PageScene.Prefab<LevelFriendPage>(PathConfig.UI_PAGES_PATH + "LevelFriendPage");
            if (prefab.ScrollWindow == null) prefab.ScrollWindow = Rows(prefab.transform);
            var page = Push<LevelFriendPage>("LevelFriendPage", "0-1-1-2");
            Assert.Equal("Success", Answer());
            Assert.True(Host.RunUntil(() => page.IsInitialized, 300));
            Assert.Equal(2, LevelSystem.Instance.Level.id);
            var rows = page.ScrollWindow.Items.Select(i => i.GetComponent<FriendItem>()).ToDictionary(f => f.PlayerName.text);
            Assert.Equal(new[] { "Hal", "Ivy" }, rows.Keys.OrderBy(n => n));
            Assert.Equal("100", rows["Hal"].RewardText.text);
            Assert.Equal("50", rows["Ivy"].RewardText.text);

            var battle = PageScene.Prefab<GoBattlePage>(PathConfig.UI_PAGES_PATH + "GoBattlePage");
            battle.TeamUI.ScrollWindow.ItemTemplate = PageScene.AssetChild("Team", battle.transform);
            rows["Hal"].ItemButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            Assert.Equal(hal, Scene.Content.LastPage.name);
            Assert.NotNull(Scene.Content.LastPage.GetComponent<GoBattlePage>());

            var skill = PageScene.Prefab<SelectHelperSkillPage>(PathConfig.UI_PAGES_PATH + "SelectHelperSkillPage");
            for (int i = 0; i < skill.AbilityInfoUI.Gems.Length; i++)
                skill.AbilityInfoUI.Gems[i] = skill.AbilityInfoUI.Gems[i] ?? PageScene.AssetChild("Gem", skill.AbilityInfoUI.transform).AddComponent<Image>();
            PageScene.Wire(skill, "RightArrow", skill.SelectRightAbility);
            PageScene.Wire(skill, "BtnSetSkill", skill.SetAbility);
            var select = Push<SelectHelperSkillPage>("SelectHelperSkillPage", "SelectHelperSkillPage", new System.Collections.ArrayList { hal });
            PageScene.Click(select.gameObject, "RightArrow");
            Assert.Equal(1, select.AbilityIndex);
            PageScene.Click(select.gameObject, "BtnSetSkill");
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            Assert.Equal(hal, Scene.Content.LastPage.name);
            Assert.Equal(1, HelperMember().SelectAbilityIndex);
            TeamSystem.Instance.ClearHelperFromTeams();
            Assert.Null(HelperMember());
            TeamSystem.Instance.AssignHelperToTeams(FriendSystem.Instance.GetHelper(hal));
            Assert.Equal(1, HelperMember().SelectAbilityIndex);
        }
    
        [Fact]
        public void GoldEarnedByHelpingIsPaidAtTheNextLogin()
        {
            string kim = NewAccount("Kim");
            GameServer.Player player = Server.FindPlayer(PlayerID(kim));
            player.HelpGold = 150;
            player.HelpedFriends = player.HelpedOthers = 1;
            LogInAs(kim);
            Assert.Equal(new[] { 150, 1, 1 }, new[] { PlayerSystem.Instance.RewardGold, PlayerSystem.Instance.HelpFriendCount, PlayerSystem.Instance.HelpAdvanturerCount });
            Assert.Equal(1150u, BagSystem.Instance.BagInfoObject.Gold);
            Assert.Equal(1150u, player.Gold);

            PlayerSystem.Instance.ShowRewards();
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_friend_system_friend_reward_ok_title", Scene.MessageBox.LastPage.name);
            LogInAs(kim);
            Assert.Equal(0, PlayerSystem.Instance.RewardGold);
        }
    }
}
