/*
 * Checks page navigation on the page systems that a PageScene builds. ProbePage is a minimal page
 * that keeps the ArrayList it is initialised with, so tests can see which data reached which page.
 * Push, pop, replace, switch and clear requests are accepted at once but completed over later
 * frames, so each step waits in Settle until the system is idle and then reads the stack, newest
 * first, through Stack. The second test follows the map page's pop-up boxes, then the back button,
 * and then the Escape key's quit prompt.
 */
using System.Collections;
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A page prefab that keeps the content it was given.</summary>
    public class ProbePage : UIPage
    {
        /// <summary>
        /// Keeps the very list passed in, so tests compare it by reference.
        /// </summary>
        public ArrayList Content;
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            Content = pageContent;
        }
    }

    /// <summary>Page navigation on the scene's page systems.</summary>
    public class PageTests : SceneTest
    {
        private readonly PageScene m_Scene;

        public PageTests() { m_Scene = new PageScene(); }

        public override void Dispose()
        {
            PageScene.Localize();
            base.Dispose();
        }

        private static string[] Stack(UIPageSystem system)
        {
            return system.DumpPageStack().Select(p => p.Value).ToArray();
        }

        private static void Settle(UIPageSystem system)
        {
            Assert.True(Host.RunUntil(() => system.IsIdle, 300));
        }

        [Fact]
        public void PushPopReplaceSwitchAndClearRunOverFrames()
        {
            UIPageSystem content = m_Scene.Content;
            var data = new ArrayList { "first" };
            // Accepted, but a second push while the first is still pending is refused because
            // queuing is off.
            Assert.True(content.PushPage("ProbePage", "First", false, data));
            Assert.False(content.PushPage("ProbePage", "Refused", false, null));
            Host.Frame();
            // One frame after the push, the page does not exist yet.
            Assert.True(content.LastPage == null);
            Settle(content);
            GameObject first = content.LastPage;
            Assert.Equal(new[] { "First" }, Stack(content));
            Assert.Same(data, first.GetComponent<ProbePage>().Content);
            Assert.Same(content, first.GetComponent<ProbePage>().PageSystem);

            // With queuing on, both pushes are accepted while the system is busy. Turning it off
            // afterwards does not drop them, and both end up stacked in order.
            content.EnableQueuedTask = true;
            Assert.True(content.PushPage("ProbePage", "Second", false, null));
            Assert.True(content.PushPage("ProbePage", "Third", false, null));
            content.EnableQueuedTask = false;
            Settle(content);
            Assert.Equal(new[] { "Third", "Second", "First" }, Stack(content));
            // The covered page is made inactive, and the pop below makes the new top page active
            // again.
            Assert.False(first.activeSelf);

            Assert.True(content.PopPage());
            Settle(content);
            Assert.Equal(new[] { "Second", "First" }, Stack(content));
            Assert.Equal("Second", content.LastPage.name);
            Assert.True(content.LastPage.activeSelf);

            // Replace changes only the top page: Second becomes Replaced, First stays, and the old
            // object is removed, which leaves two children.
            Assert.True(content.ReplacePage("ProbePage", "Replaced"));
            Settle(content);
            Assert.Equal(new[] { "Replaced", "First" }, Stack(content));
            Assert.Equal(2, content.transform.childCount);

            var switched = new ArrayList { 5 };
            // Switch empties the whole stack for one page and hands it the list. Switching again
            // to the current name is refused.
            Assert.True(content.SwitchPage("ProbePage", "Switched", switched));
            Settle(content);
            Assert.Equal(new[] { "Switched" }, Stack(content));
            Assert.Equal(1, content.transform.childCount);
            Assert.Same(switched, content.LastPage.GetComponent<ProbePage>().Content);
            Assert.False(content.SwitchPage("ProbePage", "Switched"));

            Assert.True(content.ClearPages());
            Settle(content);
            Assert.Empty(Stack(content));
            Assert.Equal(0, content.transform.childCount);
            Assert.True(content.LastPage == null);
        }
    
        [Fact]
        public void PopUpsQueueOverTheMapThenBackButtonAndBackKeyGoBackAndAskToQuit()
        {
            PageScene.Localize("id_friend_system_friends_adventurers_total_reward_ok_content", "{2} gold from helpers",
                "id_title_settingspage", "Settings");
            Assert.NotNull(ManagerList.Instance.GetComponent<BackKeyHandlerComponent>());
            ContentPageSystem content = m_Scene.Content;
            // With 30 gold pending, opening the map shows the helpers' reward box, whose {2} slot
            // is filled with 30.
            PlayerSystem.Instance.RewardGold = 30;
            // Taking the count first lets the check after 30 frames show that no content request
            // is made while the reward box is open.
            int requests = Upsight.ContentRequests.Count;

            Assert.True(content.SwitchPage("MapPage"));
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.transform.childCount > 0, 300));
            Host.Frames(30);
            Assert.Equal(requests, Upsight.ContentRequests.Count);
            Assert.Equal("id_friend_system_friend_reward_ok_title", m_Scene.MessageBox.LastPage.name);
            GameObject box = m_Scene.Box;
            Assert.Equal("30 gold from helpers", PageScene.Text(box, "m_ContentText"));
            PageScene.Click(box, "m_OKButton");
            // Closing the reward box lets the news step run, which sets HasNewsShowed and makes
            // one content request.
            Assert.True(Host.RunUntil(() => ContentPageSystem.HasNewsShowed, 300));
            Settle(content);
            Assert.Equal("onlaunch_android_enus", Upsight.ContentRequests.Last());
            Assert.Equal(new[] { "MapPage" }, Stack(content));

            Assert.True(content.PushPage("SettingPage", false));
            Settle(content);
            Assert.True(m_Scene.BackButton.gameObject.activeSelf);
            Assert.Equal("Settings", content.PageTitle.Text.text);
            m_Scene.BackButton.onClick.Invoke();
            Settle(content);
            Assert.Equal(new[] { "MapPage" }, Stack(content));
            Assert.False(m_Scene.BackButton.gameObject.activeSelf);

            // Releasing Escape must open a confirmation box within 10 frames, and its Yes must set
            // QuitRequested on the next frame.
            Input.ReleaseKey(KeyCode.Escape);
            Assert.True(Host.RunUntil(() => m_Scene.MessageBox.transform.childCount > 0, 10));
            Settle(m_Scene.MessageBox);
            PageScene.Click(m_Scene.Box, "m_YesButton");
            Host.Frame();
            Assert.True(Host.QuitRequested);
        }
    }
}
