using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 25 (level choice), 30 (save and restore) and 31 (level result).</summary>
    public class LevelTests : BattleHost
    {
        /// <summary>A page prefab's scroll list, whose items are the item prefab carrying T, with a button.</summary>
        private static ScrollWindow List<T>(Component page, out T template) where T : Component
        {
            // Finds the page's scroll list and gives it the item prefab named after T, so the
            // list's item type follows the type argument alone.
            ScrollWindow window = PageScene.TextScroll(page.transform);
            window.ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/Items/" + typeof(T).Name);
            // The tests click items through Button.onClick, so a prefab that lacks a Button gets
            // one here. Calling this again on the same prefab finds the button and adds no second
            // one.
            if (window.ItemTemplate.GetComponent<Button>() == null) window.ItemTemplate.AddComponent<Button>();
            // The template is read from the loaded prefab and not from a spawned item, so any
            // change the caller makes to it reaches every item the list builds afterwards.
            template = window.ItemTemplate.GetComponent<T>();
            return window;
        }

        /// <summary>The player's state changed on the server, then a login that brings it to the client.</summary>
        private void Relogin()
        {
            // RunConnection must report "Success". Any other reply fails the test here rather than
            // leaving stale client state for later asserts.
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
        }

        /// <summary>
        /// Walks the map, chapter and level pages, hits the stamina gate, then enters level 1-1-1-2
        /// and checks the built waves and the stamina paid. The pushed pages are named by their
        /// path: "0-1", "0-1-1", then "0-1-1-2" for the second level.
        /// </summary>
        [Fact]
        public void TheMapLeadsToALevelWhoseEntryBuildsItsWaves()
        {
            SignIn();
            // Marks the first level as cleared, which is why the level list below reads CLEAR,
            // NEW, NEW.
            Player.LevelStatus["1-1-1-1"] = true;
            // Two stamina is too little to enter any of the three levels, so every item starts
            // blacked out and a click asks to restore stamina.
            Player.Stamina = 2;
            Relogin();
            var scene = new PageScene();
            // The content page system needs a right edge button with PageEdgeRightButton before
            // pages are pushed; it is created beside the content object.
            scene.Content.RightButton = PageScene.UI("RightButton", scene.Content.transform.parent);
            scene.Content.RightButton.AddComponent<PageEdgeRightButton>();
            var map = PageScene.Prefab<MapPage>(PathConfig.UI_PAGES_PATH + "MapPage");
            // The faction click at the map step targets a child named "Icon", so the faction
            // template gets one that carries an Image and a Button.
            PageScene.AssetChild("Icon", map.FactionIconTemplate.transform).AddComponent<Image>().gameObject.AddComponent<Button>();
            var chapter = PageScene.Prefab<ChapterPage>(PathConfig.UI_PAGES_PATH + "NormalChapter");
            chapter.ReferPagePrefabName = "LevelPage";
            chapter.ScrollWindow = List(chapter, out ChapterItem _);
            var levels = PageScene.Prefab<LevelPage>(PathConfig.UI_PAGES_PATH + "LevelPage");
            levels.ScrollWindowReferPage = "LevelFriendPage";
            levels.ScrollWindow = List(levels, out LevelItem template);
            // LevelItem shows its costs through three child objects, each holding a Text. The
            // prefab is given them so the cost lists have entries to fill.
            template.CostObjectList = Enumerable.Range(0, 3).Select(i => PageScene.AssetChild("Cost" + i, template.transform)).ToList();
            template.CostAmountList = template.CostObjectList.Select(c => c.AddComponent<Text>()).ToList();
            // Adds the sprite loader only when it is missing, so loading the prefab again does not
            // stack a second loader.
            if (template.ProgressStateImage.GetComponent<ImageSpriteLoader>() == null) template.ProgressStateImage.gameObject.AddComponent<ImageSpriteLoader>();
            var goBattle = PageScene.Prefab<GoBattlePage>(PathConfig.UI_PAGES_PATH + "GoBattlePage");
            PageScene.Wire(goBattle, "FightButton", goBattle.OnClickFightButton);
            // ??= leaves a team template that the prefab already has and only supplies one when it
            // is null.
            goBattle.TeamUI.ScrollWindow.ItemTemplate ??= PageScene.AssetChild("Team", goBattle.transform);

            Assert.True(scene.Content.PushPage("MapPage", "MapPage", false));
            // Page pushes are animated, so each step waits until the page system is idle before
            // reading LastPage. It allows at most 300 frames.
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage != null, 300));
            Transform faction = scene.Content.LastPage.transform.Find("1-Green Vale");
            // The faction is found by its child name "1-Green Vale" under the map page, and its
            // icon is clicked.
            PageScene.Click(faction.gameObject, "Icon");
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1", 300));
            ChapterItem[] acts = scene.Content.LastPage.GetComponentsInChildren<ChapterItem>();
            Assert.Equal(new[] { "The Vale", "World Challenge" }, acts.Select(a => a.ChapterName.text));
            acts[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1-1", 300));
            // Gives the level items a few frames to fill their names and states before they are
            // read.
            Host.Frames(3);
            LevelItem[] shown = scene.Content.LastPage.GetComponentsInChildren<LevelItem>();
            Assert.Equal(new[] { "Vale Road", "Old Wood", "Ogre's Den" }, shown.Select(l => l.LevelName.text));
            Assert.Equal(new[] { LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_CLEAR, LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW, LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW },
                shown.Select(l => l.ProgessState));
            // At 2 stamina every level is blacked out, including the cleared one.
            Assert.All(shown, l => Assert.True(l.BlackoutScreen.activeSelf));

            // Clicking a level without enough stamina opens the restore-stamina yes/no box on the
            // message box layer rather than pushing a page. Answering No leaves stamina as it was.
            shown[1].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.MessageBox.IsIdle && scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_shop_page_restore_stamina_confirm_yes_no_title", scene.MessageBox.LastPage.name);
            PageScene.Click(scene.Box, "m_NoButton");
            // Raising server stamina to 20 and logging in again lifts the blackout after two
            // frames with no page rebuild. The same item object is checked.
            Player.Stamina = 20;
            Relogin();
            Host.Frames(2);
            Assert.False(shown[1].BlackoutScreen.activeSelf);
            shown[1].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1-1-2", 300));
            Assert.Equal("LevelFriendPage", scene.Content.LastPage.GetComponent<UIPage>().GetType().Name);

            // The helper list's part: the level is chosen and the battle page comes next.
            LevelSystem.Instance.Level = LevelSystem.Instance.Act.levels[1];
            // The battle page is pushed directly, under the name "none", once LevelSystem's
            // current level has been set by hand.
            Assert.True(scene.Content.PushPage("GoBattlePage", "none", false));
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "none", 300));
            PageScene.Click(scene.Content.LastPage, "FightButton");
            // Fight leaves a RequestEnterLevel connection pending, and it must be answered before
            // the GamePlay scene loads.
            Assert.Equal("Success", RunConnection(Pending<RequestEnterLevel>()));
            Assert.True(Host.RunUntil(() => Application.loadedLevelName == "GamePlay", 300));
            LevelInfo built = LevelSystem.Instance.CurrentLevel;
            Assert.Equal("1-1-1-2", LevelSystem.Instance.LevelID);
            Assert.Equal(new uint[] { 1, 2 }, built.WaveList.Select(w => w.ID));
            Assert.Equal(new[] { 2, 1 }, built.WaveList[0].MonsterList.Select(m => m.ID));
            Assert.Equal(1f, LevelSystem.Instance.Difficulty);
            Assert.Equal(2, built.DifficultyInfoList.Count);
            // Entering costs 5 in this case: 20 before, 15 after. The client's PlayerSystem and
            // the server's Player must agree.
            Assert.Equal(15, PlayerSystem.Instance.Stamina);
            Assert.Equal(15, Player.Stamina);
            Assert.Equal("1-1-1-2", Player.EnteredLevel.ID);
        }

        /// <summary>The entry scene after a restart, patched and logged in; its login manager.</summary>
        private LoginManager StartAgain()
        {
            // Restart drops the running game; the server address and patch version are set again
            // before the entry scene starts its content flow.
            Restart();
            ContentManager.SERVER_HOST = Server.Address;
            ContentManager.PATCH_VERSION = "1";
            new GameObject("MainEntry").AddComponent<MainEntry>();
            LoginManager login = EntryScene();
            PageSystem<ContentPageSystem>("Content");
            login.InitContentManager();
            // InitContentManager runs asynchronously; the flow's state machine must have received
            // "Done" twice before Login can be called.
            Assert.True(ContentHost.RunUntil(() => login.FlowControlFSM.Fsm.ReceivedEvents.Count(e => e == "Done") == 2));
            login.Login();
            // Answer replies to the pending login connection. Waiting for the bag to be ready
            // makes sure bag data is loaded before any caller reads BagSystem.
            Assert.Equal("Success", Answer());
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady));
            return login;
        }

        /// <summary>
        /// Clears wave one, leaves damage, a buff and gem state in wave two, pauses to save, then
        /// restarts and checks each value comes back.
        /// </summary>
        [Fact]
        public void APausedLevelIsResumedAfterARestartWithItsWavesHPBuffsAndGems()
        {
            Battle battle = StartBattle("1-1-1-1");
            DragWheel(60f);
            // A hit of 1000 on each living monster kills them all, so after the dead are removed
            // NextWaveOrFinish moves to the next wave and reports true.
            foreach (MonsterComponent monster in battle.AliveMonsters) Damage(battle.Heroes.HeroList[0], monster.gameObject, 1000f);
            KillDeadMonsters();
            Assert.True(NextWaveOrFinish());
            MonsterComponent hurt = battle.AliveMonsters[1];
            // Damage goes both ways: 205 to a monster and 300 from it to the team, so both the
            // monster and the team HP stored in the save differ from full.
            Damage(battle.Heroes.HeroList[0], hurt.gameObject, 205f);
            Damage(hurt.gameObject, battle.Heroes.gameObject, 300f);
            // The defence buff is given a DefenceTimes of 0.5. Resume must restore that exact
            // field, not the buff's default.
            var buff = (DefenceBuffComponent)BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "DefenceBuffComponent", 10f, 3, new BasicSkillInfo { IsBuff = true });
            buff.DefenceTimes = 0.5f;
            // Lets three frames pass so that the hits and the buff have settled before the values
            // are taken for comparison.
            Frames(3);
            float[] hp = battle.AliveMonsters.Select(m => m.CurrentHP).ToArray();
            float teamHP = battle.Heroes.CurrentHP;
            var gems = battle.GemPool.GetComponentsInChildren<GemComponent>().Select(g => (g.IsUsed, g.AssignedGemType)).ToArray();
            // OnApplicationPause(true) is the point that writes the save; the snapshot above is
            // taken just before it.
            ManagerList.Instance.OnApplicationPause(true);

            battle = Resume();
            Assert.Equal(2, battle.Level.CurrentWaveIndex);
            Assert.Equal(hp, battle.AliveMonsters.Select(m => m.CurrentHP));
            Assert.Equal(teamHP, battle.Heroes.CurrentHP);
            Assert.Equal(0.5f, battle.Heroes.GetComponent<DefenceBuffComponent>().DefenceTimes);
            // Gems are compared in child order as (IsUsed, AssignedGemType) pairs, so both the
            // pool layout and each gem's state must match.
            Assert.Equal(gems, battle.GemPool.GetComponentsInChildren<GemComponent>().Select(g => (g.IsUsed, g.AssignedGemType)));
            Assert.Equal(40, RewardsComponent.Gold);
        }

        /// <summary>
        /// Two pauses with the buff destroyed between them. The second save replaces the first, so
        /// the resumed team has no defence buff.
        /// </summary>
        [Fact]
        public void ATeamBuffGoneBeforeTheLastPauseIsNotRestored()
        {
            Battle battle = StartBattle("1-1-1-1");
            BuffDebuffComponent buff = (BuffDebuffComponent)BuffDebuffComponent.ApplyBuff(battle.Heroes.gameObject, "DefenceBuffComponent", 10f, 3, new BasicSkillInfo { IsBuff = true });
            Frames(3);
            ManagerList.Instance.OnApplicationPause(true);
            // Object.Destroy takes effect at the end of the frame, hence the frames before the
            // second pause.
            Object.Destroy(buff);
            Frames(3);
            ManagerList.Instance.OnApplicationPause(true);

            Assert.Null(Resume().Heroes.GetComponent<DefenceBuffComponent>());
        }

        /// <summary>A restart that says yes to the unfinished level and plays it from its save.</summary>
        private Battle Resume()
        {
            // Unfinished state 2 is the state a paused battle leaves, as the pause tests show.
            // Saying Yes, then LevelRetry, asks the server for the retry before the save is
            // loaded.
            LoginManager login = StartAgain();
            Assert.Equal(2, login.UnfinishedLevelState);
            login.ShowContinueMessageBox();
            Box().OnYesEvent();
            login.LevelRetry();
            Assert.Equal("Success", Answer());
            // A successful retry leaves "Yes" as the flow's last event.
            // AResumeTheServerNoLongerHasIsDropped shows "No" when the server has forgotten the
            // level.
            Assert.Equal("Yes", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            login.LoadUnfinishedLevel();
            // One frame after loading the save lets the level set up before PlayLevelFlow plays
            // it.
            Host.Frame();
            return PlayLevelFlow();
        }

        /// <summary>
        /// Saying No resets the unfinished state to 0, and after a further restart there is no
        /// saved game left to read.
        /// </summary>
        [Fact]
        public void NoToTheUnfinishedLevelForgetsIt()
        {
            StartBattle("1-1-1-1");
            ManagerList.Instance.OnApplicationPause(true);

            LoginManager login = StartAgain();
            Assert.Equal(2, login.UnfinishedLevelState);
            login.ShowContinueMessageBox();
            Box().OnNoEvent();
            Assert.Equal("No", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            Assert.Equal(0, login.UnfinishedLevelState);
            Restart();
            Assert.False(GameRecoveryManager.Instance.DeserializeSavedGameData());
        }

        /// <summary>
        /// Wins level 1-1-1-1 from 60 experience and checks the result page's animation steps and
        /// the client and server state once the exit is answered.
        /// </summary>
        [Fact]
        public void TheResultPageLeavesTheLevelAndShowsItsRewardsAndTheLevelUp()
        {
            SignIn();
            // 60 plus the 50 this level grants makes 110, which the asserts below expect together
            // with level 2 and a max stamina of 22.
            Player.Experience = 60;
            Relogin();
            EnterLevel("1-1-1-1");
            LevelSystem.Instance.Play();
            Host.Frame();
            PlayLevelFlow();
            var result = PageScene.Prefab<ResultPage>(PathConfig.UI_PAGES_PATH + "ResultPage");
            result.DropItemsView.ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/Items/MonsterDrop");
            uint gold = BagSystem.Instance.Gold;
            WinLevel();
            Host.Frame();
            // The result page is pushed onto the menu's cover layer, and the wait allows 60
            // frames.
            Assert.True(Host.RunUntil(() => Menu != null && Menu.Cover.IsIdle && Menu.Cover.LastPage != null, 60));
            ResultPage page = Menu.Cover.LastPage.GetComponent<ResultPage>();
            // The "Done" event is checked only after the RequestExitLevel reply, since the page's
            // animation flow depends on the exit having been answered.
            Assert.Equal("Success", RunConnection(Pending<RequestExitLevel>()));
            Assert.Contains("Done", page.AnimationFlowControl.Fsm.ReceivedEvents);

            // The animation flow's steps.
            page.ShowReceiveExp();
            page.ShowReceiveGold();
            Assert.Equal("+50", page.PlayerRewards.ReceiveExp.text);
            Assert.Equal("+100", page.PlayerRewards.ReceiveGold.text);
            // The gold text still shows the amount from before the win; the +100 is only in the
            // reward line, while the bag already holds gold + 100, as checked below.
            Assert.Equal(gold.ToString(), page.PlayerRewards.GoldAmount.text);
            // The experience bar animation is given 0.1 as its argument, and ten frames are enough
            // for the level text to read "2".
            page.PlayExpAnimation(0.1f);
            Host.Frames(10);
            Assert.Equal("2", page.PlayerRewards.PlayerLevel.text);
            Assert.True(Host.RunUntil(() => page.DropItemsView.Items.Length == 1, 30));
            Assert.Equal(101, page.DropItemsView.Items[0].GetComponent<MonsterDropComponent>().DropID);

            Assert.Equal(2, PlayerSystem.Instance.PlayerInfo.Level);
            Assert.Equal(110u, PlayerSystem.Instance.PlayerInfo.Experience);
            Assert.Equal(22, PlayerSystem.Instance.MaxStamina);
            Assert.Equal(gold + 100, BagSystem.Instance.Gold);
            Assert.Equal(Player.Gold, BagSystem.Instance.Gold);
            BagItemSchema item = Player.Items.Last();
            Assert.Equal(101u, item.ItemID);
            Assert.NotNull(BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(item.GUID));
            // After a clean exit the recovery save reports state 0, and the server no longer
            // records an entered level.
            Assert.Equal(0, GameRecoveryManager.Instance.GetUnfinishedLevelState());
            Assert.Null(Player.EnteredLevel);
            Assert.Equal(1, Player.LevelProgress);
            Assert.Equal(1, PlayerSystem.Instance.PlayerInfo.LevelProgress);
        }

        /// <summary>Level 1-1-1-1 won and cut off before its exit, the server having closed it,
        /// then the result shown after a restart; its result page.</summary>
        private ResultPage ResultOfAWonLevelTheServerHasClosed()
        {
            // WinLevel without an exit leaves unfinished state 3. Clearing EnteredLevel on the
            // server plays the part of a server that has already closed the level.
            StartBattle("1-1-1-1");
            WinLevel();
            Assert.Equal(3, GameRecoveryManager.Instance.GetUnfinishedLevelState());
            Player.EnteredLevel = null;

            LoginManager login = StartAgain();
            Assert.Equal(3, login.UnfinishedLevelState);
            // The result page's drop list needs the MonsterDrop item prefab before ShowResult
            // pushes the page.
            PageScene.Prefab<ResultPage>(PathConfig.UI_PAGES_PATH + "ResultPage").DropItemsView.ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/Items/MonsterDrop");
            login.ShowResult();
            Assert.True(ContentHost.RunUntil(() => Menu != null && Menu.Cover.IsIdle && Menu.Cover.LastPage != null));
            return Menu.Cover.LastPage.GetComponent<ResultPage>();
        }

        [Fact]
        public void AWonLevelCutOffBeforeItsExitShowsItsSavedDropsWhenTheServerHasClosedIt()
        {
            ResultPage page = ResultOfAWonLevelTheServerHasClosed();
            Assert.Equal("1-1-1-1", LevelSystem.Instance.LevelID);
            // The late exit is refused as already played, yet the page still finishes its
            // animation and shows the drop saved with the level, and the save is cleared.
            Assert.Equal(GameServer.StandInServer.ERROR_LEVEL_ALREADY_PLAYED, Refuse(Pending<RequestExitLevel>()));
            Assert.Contains("Done", page.AnimationFlowControl.Fsm.ReceivedEvents);
            Assert.True(Host.RunUntil(() => page.DropItemsView.Items.Length == 1, 30));
            Assert.Equal(101, page.DropItemsView.Items[0].GetComponent<MonsterDropComponent>().DropID);
            Assert.Equal(0, GameRecoveryManager.Instance.GetUnfinishedLevelState());
        }

        [Fact]
        public void AnExitRetriedAfterItsReplyWasLostShowsTheSavedDrops()
        {
            ResultPage page = ResultOfAWonLevelTheServerHasClosed();
            ServerConnection exit = Pending<RequestExitLevel>();
            // The server closed the level but the reply was lost: the connection graph retries.
            Assert.True(exit.CanFailedRetry());
            // After the retry the refusal is the same as in the test above, so the saved drop is
            // still shown.
            Assert.Equal(GameServer.StandInServer.ERROR_LEVEL_ALREADY_PLAYED, Refuse(exit));
            Assert.Contains("Done", page.AnimationFlowControl.Fsm.ReceivedEvents);
            Assert.True(Host.RunUntil(() => page.DropItemsView.Items.Length == 1, 30));
        }

        /// <summary>
        /// A pause followed by the server forgetting the level. The retry is answered "Success",
        /// yet the flow ends on "No" and the save is dropped.
        /// </summary>
        [Fact]
        public void AResumeTheServerNoLongerHasIsDropped()
        {
            StartBattle("1-1-1-1");
            ManagerList.Instance.OnApplicationPause(true);
            Player.EnteredLevel = null;

            LoginManager login = StartAgain();
            login.ShowContinueMessageBox();
            Box().OnYesEvent();
            login.LevelRetry();
            Assert.Equal("Success", Answer());
            Assert.Equal("No", login.FlowControlFSM.Fsm.ReceivedEvents.Last());
            Assert.Equal(0, login.UnfinishedLevelState);
        }

        /// <summary>
        /// Server-side rules for entering and leaving. Too little stamina and an unknown level are
        /// refused without changing the player, and leaving a level other than the one entered is
        /// refused.
        /// </summary>
        [Fact]
        public void EnteringNeedsStaminaWhichComesBackWithTimeAndOnlyTheLevelInPlayCanBeLeft()
        {
            // Creates the page scene the connection UI needs, before any request is made.
            new PageScene();
            SignIn();
            Player.Stamina = 4;
            // A refused entry must leave stamina at 4 and no entered level.
            Assert.Equal(GameServer.StandInServer.ERROR_NOT_ENOUGH_STAMINA, Refuse(ServerConnection.CreateServerConnectionUI(new RequestEnterLevel("1-1-1-1", null))));
            Assert.Equal(4, Player.Stamina);
            Assert.Null(Player.EnteredLevel);
            Assert.Equal(GameServer.StandInServer.ERROR_NO_SUCH_LEVEL, Refuse(ServerConnection.CreateServerConnectionUI(new RequestEnterLevel("1-1-1-9", null))));

            // Sets the recovery start one full cycle plus 10 seconds in the past, so the server
            // counts a recovered point at entry; the entry then leaves 0 stamina.
            Player.StaminaRecoverStart = System.DateTime.UtcNow.AddSeconds(-GameServer.StandInServer.STAMINA_RECOVER_CYCLE - 10);
            EnterLevel("1-1-1-1");
            Assert.Equal(0, Player.Stamina);
            Assert.Equal(0, PlayerSystem.Instance.Stamina);
            // Exiting 1-1-1-2 while 1-1-1-1 is entered is refused, and the entered level stays
            // 1-1-1-1.
            Assert.Equal(GameServer.StandInServer.ERROR_LEVEL_ALREADY_PLAYED, Refuse(ServerConnection.CreateServerConnectionUI(new RequestExitLevel("1-1-1-2"))));
            Assert.Equal("1-1-1-1", Player.EnteredLevel.ID);
        }
    }
}
