using Entry = Example.EntryScene;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The program's start, as the example runs it, against the server stand-in.</summary>
    public class StartTests : AccountHost
    {
        [Fact]
        public void TheEntrySceneStartsOnceWaitsForANewNameThenATapAndTheNextStartLogsIn()
        {
            Entry scene = Entry.Start(Server.Address, Application.persistentDataPath);
            Assert.Equal("a new account's name", scene.RunUntilPlayer());
            Assert.Equal("確定", SSLocalization.Instance.GetString("id_ok"));
            Assert.NotNull(scene.Title);
            var page = scene.Content.LastPage.GetComponent<CreateNewAccount>();
            Transform managers = GameObject.Find("ManagerList").transform;
            foreach (string system in new[] { "TeamSystem", "BagSystem", "FriendSystem", "MailSystem", "LevelSystem", "WorldChallengeSystem" })
                Assert.NotNull(managers.Find(system));

            // Another scene's ManagerList: the systems do not start again (a restarted bag system
            // would get a new, empty bag).
            BagInfo bag = BagSystem.Instance.BagInfoObject;
            new GameObject("ManagerList").AddComponent<ManagerList>().Initialize();
            Host.Frame();
            Assert.Same(bag, BagSystem.Instance.BagInfoObject);

            Field<GameObject>(page, "m_InputFieldText").AddComponent<Text>().text = "Starter";
            page.CreateAccount();
            Assert.Equal("a tap on the title page", scene.RunUntilPlayer());
            Assert.True(scene.Title.gameObject.activeInHierarchy);
            Assert.Equal("Starter", PlayerSystem.Instance.PlayerInfo.Name);
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            Assert.Equal(Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID).Items.Count, BagSystem.Instance.BagInfoObject.ItemCount);
            scene.Title.OnStartButtonClicked();
            scene.RunUntilPlayer(5);
            Assert.Equal("MainMenu", Application.loadedLevelName);

            // The next start logs the saved account in and waits for the tap at once.
            Restart();
            scene = Entry.Start(Server.Address, Application.persistentDataPath);
            Assert.Equal("a tap on the title page", scene.RunUntilPlayer());
            Assert.Equal("Starter", PlayerSystem.Instance.PlayerInfo.Name);
        }
    }
}
