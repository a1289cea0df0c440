using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The host's part for the mail, friend and world challenge jobs: a client process with the
    /// page scene, the content loaded and the systems started as the entry scene starts them, whose
    /// player is an account made or logged in through the client's requests.
    /// </summary>
    public abstract class SocialHost : AccountHost
    {
        private protected PageScene Scene;

        protected SocialHost() { StartClient(); }

        private void StartClient()
        {
            Scene = new PageScene();
            Scene.Content.RightButton = PageScene.UI("RightButton", Scene.Content.transform.parent);
            Scene.Content.RightButton.AddComponent<PageEdgeRightButton>();
            var edge = Scene.Content.RightButton.AddComponent<PageEdgeButtonGroup>();
            edge.ContentPageSystem = Scene.Content;
            Scene.Content.RightButton.AddComponent<Button>().onClick.AddListener(edge.OnRightButtonClick);
            Scene.Content.SellButton = PageScene.UI("SellButton", Scene.Content.transform.parent);
            ContentHost.Load(Server);
            ManagerList.Instance.Initialize();
            Host.Frame();
        }

        /// <summary>A new account, logged in; returns its saved data, as the device keeps it.</summary>
        protected static string NewAccount(string name)
        {
            Assert.Equal("Success", Request(new RequestCreateNewAccount(name)));
            Assert.True(Host.RunUntil(() => BagSystem.Instance.IsReady && MailSystem.Instance.IsReady && FriendSystem.Instance.IsReady, 300));
            Assert.True(PlayerSystem.Instance.SerializePlayerData(out string saved));
            return saved;
        }

        /// <summary>Another client process, on the device that keeps this account, logged in.</summary>
        protected void LogInAs(string saved)
        {
            Restart();
            StartClient();
            PlayerSystem.Instance.DeserializePlayerData(saved);
            Assert.Equal("Success", Request(new RequestLogin()));
            Assert.True(Host.RunUntil(() => BagSystem.Instance.IsReady && MailSystem.Instance.IsReady && FriendSystem.Instance.IsReady, 300));
        }

        protected static string PlayerID(string saved)
        {
            return Newtonsoft.Json.Linq.JObject.Parse(saved).Value<string>("PlayerID");
        }

        /// <summary>The row template of a list window, carrying the row script T with the texts
        /// its prefab holds under the given field names.</summary>
        protected static T Row<T>(GameObject template, params string[] textFields) where T : Component
        {
            T row = template.GetComponent<T>() ?? template.AddComponent<T>();
            foreach (string field in textFields)
                if (Field<Text>(row, field) == null) SetField(row, field, PageScene.AssetChild(field, template.transform).AddComponent<Text>());
            return row;
        }

        /// <summary>Answers the message box of that title (its page's, or the one its callback sets)
        /// with that button.</summary>
        protected void Dialog(string title, string button)
        {
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle && Scene.MessageBox.LastPage != null, 300));
            string shown = Scene.MessageBox.LastPage.name;
            if (shown == "") shown = Title(Scene.Box.GetComponent<MessageBoxComponent>());
            if (SSLocalization.Instance.TryGetString(title, out string text) && shown == text) shown = title;
            Assert.Equal(title, shown);
            PageScene.Click(Scene.Box, button);
            Assert.True(Host.RunUntil(() => Scene.MessageBox.IsIdle, 300));
        }

        /// <summary>The social page (on the content system, as the main menu opens it) with the page
        /// that one of its buttons pushes.</summary>
        protected (SocialPage social, T page) FromSocialPage<T>(string button) where T : UIPage
        {
            var prefab = PageScene.Prefab<SocialPage>(PathConfig.UI_PAGES_PATH + "SocialPage");
            PageScene.Wire(prefab, "MailBoxButton", prefab.OnMailBoxButtonClick);
            PageScene.Wire(prefab, "FriendBoxButton", prefab.OnFriendBoxButtonClick);
            PageScene.Wire(prefab, "SearchFriendButton", prefab.OnSearchFriendButtonClick);
            PageScene.Wire(prefab, "InvitationButton", prefab.OnInvitationButtonClick);
            SocialPage social = Scene.Content.LastPage?.GetComponent<SocialPage>() ?? Push<SocialPage>("SocialPage");
            PageScene.Click(social.gameObject, button);
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            return (social, Scene.Content.LastPage.GetComponent<T>());
        }

        /// <summary>Back to the page below, once its pop is done.</summary>
        protected void Back()
        {
            Scene.BackButton.onClick.Invoke();
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
        }

        protected T Push<T>(string pageName, string pageID = null, System.Collections.ArrayList content = null) where T : UIPage
        {
            Assert.True(Scene.Content.PushPage(pageName, pageID ?? pageName, false, content));
            Assert.True(Host.RunUntil(() => Scene.Content.IsIdle, 300));
            return Scene.Content.LastPage.GetComponent<T>();
        }
    }
}
