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
            if (list.ScrollWindow == null)
            {
                list.ScrollWindow = PageScene.AssetChild("ScrollWindow", list.transform).AddComponent<VerticalScrollWindow>();
                list.ScrollWindow.GetComponent<ScrollRect>().content = (RectTransform)PageScene.AssetChild("Content", list.ScrollWindow.transform).transform;
                list.ScrollWindow.ItemTemplate = PageScene.AssetChild("Row", list.ScrollWindow.transform);
                Row<FriendItem>(list.ScrollWindow.ItemTemplate, "PlayerName").ItemButton = list.ScrollWindow.ItemTemplate.AddComponent<Button>();
            }
            return page;
        }

        private static string[] Names(Component list)
        {
            return list.GetComponentsInChildren<FriendItem>().Where(f => f.Info != null).Select(f => f.PlayerName.text).ToArray();
        }

        private static void Tap(FriendListUI list, string name)
        {
            list.ScrollWindow.Items.Single(i => i.GetComponent<FriendItem>().PlayerName.text == name).GetComponent<Button>().onClick.Invoke();
        }

        private void Dialog(string button)
        {
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            PageScene.Click(Scene.Box, button);
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle, 300));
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
            Dialog("m_YesButton");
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
            Dialog("m_YesButton");
            Assert.Equal("Success", Answer());
            Dialog("m_OKButton");
            Tap(invited.FriendUI, "Cai");
            Dialog("m_NoButton");
            Assert.Equal("Success", Answer());
            Dialog("m_OKButton");
            Assert.Equal(new[] { "Dov" }, Names(invited.FriendUI));
            PageScene.Click(invited.gameObject, "RejectAll");
            Dialog("m_YesButton");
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
    }
}
