/*
 * Each test drives the client's account flow against the test server from ServerTest. It builds
 * the entry scene, pushes pages and fills their text fields by reflection. It then presses message
 * box buttons and plays each connection with Answer. Last, it checks the client's player, the
 * server's record of that player and the events the flow FSM received. Restart and NewDevice split
 * one test into separate client processes, so only saved data carries from one part to the next.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 2, 4, 5 and 6: entry settings, account creation and login, device move, user data.</summary>
    public class AccountTests : AccountHost
    {
        [Fact]
        public void ANewNameMakesASavedAccountThatLogsInAgainAfterARestart()
        {
            LoginManager login = EntryScene();
            var page = Push<CreateNewAccount>(PageSystem<UIPageSystem>("EntryPageSystem"), "CreateNewAccount");
            Text name = Field<GameObject>(page, "m_InputFieldText").AddComponent<Text>();
            // A name of only spaces is refused before any request is made, so the name error box
            // opens and no ServerConnection exists.
            name.text = "   ";
            page.CreateAccount();
            MessageBoxComponent box = Box();
            Assert.Equal("id_error_player_name_ok_title", Title(box));
            Assert.Equal("id_error_player_name_ok_content", Content(box));
            Assert.Null(Object.FindObjectOfType<ServerConnection>());
            box.OnOKEvent();

            name.text = "Tester";
            page.CreateAccount();
            // Answer plays the one connection whose FSM has received a single event, which is the
            // creation just sent.
            Assert.Equal("Success", Answer());
            PlayerInfo created = PlayerSystem.Instance.PlayerInfo;
            // Only the lengths of the two new IDs are checked, not their characters.
            Assert.Equal(36, created.PrivateID.Length);
            Assert.Equal(9, created.PlayerID.Length);
            // The whole list is compared in order, so an extra or missing flow event fails the
            // test.
            Assert.Equal(new[] { "Done", "Create", "Yes" }, login.FlowControlFSM.Fsm.ReceivedEvents);

            // Restart clears the scene and the statics but keeps PlayerPrefs, so the new
            // LoginManager must find the saved account on its own.
            Restart();
            login = EntryScene();
            Assert.True(login.HasPlayerInfo);
            Assert.Equal(created.PrivateID, PlayerSystem.Instance.PlayerInfo.PrivateID);
            login.Login();
            Assert.Equal("Success", Answer());
            Assert.Equal("Yes", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            // The login must bring a session ID that equals the server's and differs from the one
            // creation gave.
            int session = PlayerSystem.Instance.PlayerInfo.SessionID;
            Assert.Equal(Server.FindPlayer(created.PlayerID).SessionID, session);
            Assert.NotEqual(created.SessionID, session);

            var content = PageSystem<ContentPageSystem>("ContentPageSystem");
            // Pushing ReloginPage makes it send its own request. After Answer, the five frames let
            // it apply the reply and move the content system on to MapPage.
            Push<ReloginPage>(content, "ReloginPage");
            Assert.Equal("Success", Answer());
            Host.Frames(5);
            Assert.Equal(Server.FindPlayer(created.PlayerID).SessionID, PlayerSystem.Instance.PlayerInfo.SessionID);
            Assert.NotEqual(session, PlayerSystem.Instance.PlayerInfo.SessionID);
            Assert.Equal("MapPage", content.LastPage.name);
            // A session renewal is read too: its reader is found through its base's [ServerReply].
            Assert.IsType<ReplyRenewSessionIDPacket>(ServerReplyRegistry.CreatePacket((uint)PacketIDType.REPLY_SESSIONID));
        }

        [Fact]
        public void AFailedAccountCreationShowsItsBoxAndAnswersNoOnceClosed()
        {
            LoginManager login = EntryScene();
            // Requests now go to a local port taken from FreePort, where this creation is expected
            // to fail.
            ClientRequester.SERVICE_SERVER_IP = "http://127.0.0.1:" + FreePort() + "/";
            login.CreateNewAccount("Tester");
            Assert.Equal("Failure", Answer());
            MessageBoxComponent box = Box();
            Assert.Equal("id_failed_to_create_account_ok_title", Title(box));
            Assert.False(login.HasPlayerInfo);
            // The flow gets No only once the failure box's OK is pressed, not when the request
            // fails.
            Assert.DoesNotContain("No", login.FlowControlFSM.Fsm.ReceivedEvents);
            box.OnOKEvent();
            Assert.Equal("No", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
        }

        [Fact]
        public void UserDataPageShowsADeviceCodeRenamesAndPicksTheLocale()
        {
            var text = new LocalizationContent();
            // The second column's form is the one the device code text is expected in, so the
            // table is loaded in two languages before any locale is chosen.
            text.languages.AddRange(new[] { "English#en-us", "TraditionalChinese#zh-tw" });
            var row = new LocalizationRow { id = "id_change_device_page_applied_content" };
            row.values.AddRange(new[] { "{0} {1} {2}d {3}h {4}m", "{0} {1} {2}天{3}時{4}分" });
            text.locUI.Add(row);
            SSLocalization.Instance.Load(text);
            EntryScene().CreateNewAccount("Tester");
            Answer();
            PlayerInfo info = PlayerSystem.Instance.PlayerInfo;
            var page = Push<UserDataPage>(PageSystem<ContentPageSystem>("ContentPageSystem"), "UserDataPage");

            page.OnDeviceChangeButtonClick();
            // The first press asks for confirmation, and its Yes sends the code request.
            Box().OnYesEvent();
            Assert.Equal("Success", Answer());
            Assert.Equal(Server.FindPlayer(info.PlayerID).InheritCode, info.ChangeDeviceCode);
            MessageBoxComponent box = Box();
            // The expected text fills the applied row with the player ID, the issued code and a
            // span of one day.
            string shown = info.PlayerID + " " + info.ChangeDeviceCode + " 1天0時0分";
            Assert.Equal(shown, Content(box));
            box.OnOKEvent();
            Host.Frames(2);
            // A second press shows the same text from the stored code, and the Null check proves
            // no new request is sent.
            page.OnDeviceChangeButtonClick();
            box = Box();
            Assert.Equal(shown, Content(box));
            Assert.Null(Object.FindObjectOfType<ServerConnection>());
            box.OnOKEvent();
            Host.Frames(2);

            page.OnNameChangeButtonClick();
            box = Box();
            // The new name is typed into the rename box's field by reflection, as a player would
            // type it.
            Field<Text>(box.GetContentGameObject().GetComponent<ChangeNameContentComponent>(), "m_PlayerNameText").text = "Renamed";
            box.OnYesEvent();
            Assert.Equal("Success", Answer());
            Assert.Equal("Renamed", Server.FindPlayer(info.PlayerID).Name);
            Assert.Equal("Renamed", info.Name);
            Assert.Equal("Renamed", page.UserName.text);

            // The locale list's item prefab, as the content prefab holds it.
            SetField(Resources.Load<ChangeLocaleContentComponent>("Prefabs/UI/UIPages/ChangeLocaleContent"), "m_LocaleItemPrefab", Resources.Load<GameObject>("Prefabs/UI/LocaleItem"));
            page.OnLocaleChangeButtonClick();
            box = Box();
            // Only the en-us item is left on, so it is the locale applied.
            foreach (LocaleItemComponent item in box.GetContentGameObject().GetComponentsInChildren<LocaleItemComponent>())
                item.Toggle(item.Locale == "en-us");
            // The first Yes opens a second confirm box, queued behind the first because EntryScene
            // enables queued tasks, and that box's Yes applies the locale.
            box.OnYesEvent();
            Box().OnYesEvent();
            Host.Frames(2);
            // Unity's overloaded == makes a destroyed page equal null, so this checks that the
            // locale change removed the page.
            Assert.True(page == null);
            Assert.Equal("en-us", PlayerPrefs.GetString("CurrentLanguage"));
            // Reloading the same table after the change yields the en-us column.
            SSLocalization.Instance.Load(text);
            Assert.Equal("{0} {1} {2}d {3}h {4}m", SSLocalization.Instance.GetString(row.id));
        }

        [Fact]
        public void ADeviceCodeMovesTheAccountToAFreshClientOnce()
        {
            EntryScene().CreateNewAccount("Mover");
            Answer();
            // The account gets a device code on the server before the client moves.
            Assert.Equal("Success", Request(new RequestChangeDeviceCode()));
            PlayerInfo old = PlayerSystem.Instance.PlayerInfo;

            // NewDevice gives the fresh client its own data folder, so the account made above is
            // not found there.
            NewDevice();
            LoginManager login = EntryScene();
            var page = Push<InverseEntryPage>(PageSystem<UIPageSystem>("EntryPageSystem"), "InverseEntryPage");
            // A wrong code fails and leaves the new client with no player.
            Assert.Equal("Failure", MoveDevice(page, old.PlayerID, "WRONG234"));
            Assert.False(login.HasPlayerInfo);
            // Typed in lower case: the page sends it in capitals, as the code is issued.
            Assert.Equal("Success", MoveDevice(page, old.PlayerID, old.ChangeDeviceCode.ToLowerInvariant()));
            // A successful move sends Login to the flow. The login that follows must get a new
            // private ID from the server, so the old one no longer matches.
            Assert.Equal("Login", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            login.Login();
            Assert.Equal("Success", Answer());
            PlayerInfo moved = PlayerSystem.Instance.PlayerInfo;
            Assert.Equal(old.PlayerID, moved.PlayerID);
            Assert.Equal("Mover", moved.Name);
            Assert.Equal(Server.FindPlayer(old.PlayerID).PrivateID, moved.PrivateID);
            Assert.NotEqual(old.PrivateID, moved.PrivateID);

            // The old device's info is now refused with DeviceChanged, and a second move with the
            // same code fails.
            Assert.Equal("DeviceChanged", Request(new RequestLogin { PlayerInfo = old }));
            Assert.Equal("Failure", MoveDevice(page, old.PlayerID, old.ChangeDeviceCode));
        }

        private static string MoveDevice(InverseEntryPage page, string playerID, string code)
        {
            // Opens the move box, types both fields, presses Yes and plays the one request it
            // sends.
            page.ChangeDevice();
            MessageBoxComponent box = Box();
            var fields = box.GetContentGameObject().GetComponent<ChangeDeviceContentComponent>();
            Field<Text>(fields, "m_PlayerIDText").text = playerID;
            Field<Text>(fields, "m_CodeText").text = code;
            box.OnYesEvent();
            return Answer();
        }

        [Fact]
        public void EntrySettingsApplyTheChosenServerAndResetClearsItsPlayer()
        {
            // The table holds a single Develop/Develop entry, with its own name, address, editor
            // host and patch version.
            ServerTable(new ServerIPConfig.Entry
            {
                Server = ServerIPConfig.ServerType.Develop, Patch = ServerIPConfig.PatchType.Develop, GameServerName = "develop",
                GameServerIP = Server.Address, EditorServerIP = Server.Address + "develop/", PatchVersion = "7",
            });
            // Saved by an earlier run; the table has no such pair.
            PlayerPrefs.SetString(EntrySceneSettings.SELECTED_OPTION, "Develop/Staging");
            LoginManager login = EntryScene();
            var panel = new GameObject("EntrySceneSettings");
            panel.SetActive(false);
            EntrySceneSettings settings = panel.AddComponent<EntrySceneSettings>();
            // Three toggles each are made, and the checks below index them by each enum value.
            settings.ServerTypeList = Enumerable.Range(0, 3).Select(i => new GameObject("Server", typeof(Toggle)).GetComponent<Toggle>()).ToList();
            settings.PatchTypeList = Enumerable.Range(0, 3).Select(i => new GameObject("Patch", typeof(Toggle)).GetComponent<Toggle>()).ToList();
            settings.ResetAccount = new GameObject("ResetAccount", typeof(Toggle)).GetComponent<Toggle>();
            settings.SkipTutorial = new GameObject("SkipTutorial", typeof(Toggle)).GetComponent<Toggle>();
            settings.StartButton = new GameObject("Start", typeof(Button)).GetComponent<Button>();
            settings.FlowFSM = login.FlowControlFSM;
            // The panel is activated only after every field is set, so its start-up code runs with
            // them in place.
            panel.SetActive(true);
            Host.Frame();
            // The saved Develop/Staging pair is not in the table, so Staging cannot be picked and
            // Start stays off until a listed pair is chosen.
            Assert.True(settings.ServerTypeList[(int)ServerIPConfig.ServerType.Develop].isOn);
            Assert.False(settings.PatchTypeList[(int)ServerIPConfig.PatchType.Staging].interactable);
            Assert.False(settings.StartButton.interactable);

            // An account is made first so the reset has a player to clear.
            login.CreateNewAccount("Developer");
            Answer();
            settings.PatchTypeList[(int)ServerIPConfig.PatchType.Develop].isOn = true;
            Assert.True(settings.StartButton.interactable);
            settings.ResetAccount.isOn = settings.SkipTutorial.isOn = true;
            // Start applies the chosen entry: the server name and address, the content host, the
            // patch version and the saved option all come from it.
            settings.OnStartClicked();

            Assert.Equal("develop", ClientRequester.SERVICE_SERVER_NAME);
            Assert.Equal(Server.Address, ClientRequester.SERVICE_SERVER_IP);
            Assert.Equal(Server.Address + "develop/", ContentManager.SERVER_HOST);
            Assert.Equal("7", ContentManager.PATCH_VERSION);
            Assert.Equal("Develop/Develop", PlayerPrefs.GetString(EntrySceneSettings.SELECTED_OPTION));
            // ResetAccount leaves no valid player and no game data to load from PlayerPrefs.
            Assert.False(PlayerSystem.Instance.IsValid());
            Assert.False(GameDataParser.Instance.LoadFromPlayerPrefs());
            Assert.Equal("Yes", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            // The SkipTutorial toggle reaches the flow as an FSM bool, and the panel then hides
            // itself.
            Assert.True(login.FlowControlFSM.FsmVariables.GetFsmBool("SkipTutorial").Value);
            Assert.False(panel.activeSelf);
        }
    }
}
