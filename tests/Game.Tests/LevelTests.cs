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
        /// <summary>A page prefab's scroll list, whose item template carries T and a button.</summary>
        private static T ListItem<T>(ScrollWindow[] window, Component page) where T : Component
        {
            if (window[0] == null) window[0] = PageScene.TextScroll(page.transform);
            if (window[0].ItemTemplate == null) window[0].ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/Items/" + typeof(T).Name);
            GameObject item = window[0].ItemTemplate;
            if (item.GetComponent<Button>() == null) item.AddComponent<Button>();
            return item.GetComponent<T>() ?? item.AddComponent<T>();
        }

        /// <summary>The player's state changed on the server, then a login that brings it to the client.</summary>
        private void Relogin()
        {
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestLogin())));
        }

        [Fact]
        public void TheMapLeadsToALevelWhoseEntryBuildsItsWaves()
        {
            SignIn();
            Player.LevelProgress = 1;
            Player.LevelStatus["1-1-1-1"] = true;
            Player.Stamina = 2;
            Relogin();
            var scene = new PageScene();
            scene.Content.RightButton = PageScene.UI("RightButton", scene.Content.transform.parent);
            scene.Content.RightButton.AddComponent<PageEdgeRightButton>();
            var map = PageScene.Prefab<MapPage>(PathConfig.UI_PAGES_PATH + "MapPage");
            PageScene.AssetChild("Icon", map.FactionIconTemplate.transform).AddComponent<Image>().gameObject.AddComponent<Button>();
            var chapter = PageScene.Prefab<ChapterPage>(PathConfig.UI_PAGES_PATH + "NormalChapter");
            chapter.ReferPagePrefabName = "LevelPage";
            var chapterWindow = new[] { chapter.ScrollWindow };
            ListItem<ChapterItem>(chapterWindow, chapter);
            chapter.ScrollWindow = chapterWindow[0];
            var levels = PageScene.Prefab<LevelPage>(PathConfig.UI_PAGES_PATH + "LevelPage");
            levels.ScrollWindowReferPage = "LevelFriendPage";
            var levelWindow = new[] { levels.ScrollWindow };
            LevelItem template = ListItem<LevelItem>(levelWindow, levels);
            levels.ScrollWindow = levelWindow[0];
            template.CostObjectList = Enumerable.Range(0, 3).Select(i => PageScene.AssetChild("Cost" + i, template.transform)).ToList();
            template.CostAmountList = template.CostObjectList.Select(c => c.AddComponent<Text>()).ToList();
            if (template.ProgressStateImage.GetComponent<ImageSpriteLoader>() == null) template.ProgressStateImage.gameObject.AddComponent<ImageSpriteLoader>();
            var goBattle = PageScene.Prefab<GoBattlePage>(PathConfig.UI_PAGES_PATH + "GoBattlePage");
            PageScene.Wire(goBattle, "FightButton", goBattle.OnClickFightButton);
            goBattle.TeamUI = null; // the team row is the team pages' (the page runs without one)

            Assert.True(scene.Content.PushPage("MapPage", "MapPage", false));
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage != null, 300));
            Transform faction = scene.Content.LastPage.transform.Find("1-Green Vale");
            PageScene.Click(faction.gameObject, "Icon");
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1", 300));
            ChapterItem[] acts = scene.Content.LastPage.GetComponentsInChildren<ChapterItem>();
            Assert.Equal(new[] { "The Vale", "World Challenge" }, acts.Select(a => a.ChapterName.text));
            acts[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1-1", 300));
            Host.Frames(3);
            LevelItem[] shown = scene.Content.LastPage.GetComponentsInChildren<LevelItem>();
            Assert.Equal(new[] { "Vale Road", "Old Wood", "Ogre's Den" }, shown.Select(l => l.LevelName.text));
            Assert.Equal(new[] { LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_CLEAR, LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW, LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW },
                shown.Select(l => l.ProgessState));
            Assert.All(shown, l => Assert.True(l.BlackoutScreen.activeSelf));

            shown[1].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.MessageBox.IsIdle && scene.MessageBox.LastPage != null, 300));
            Assert.Equal("id_shop_page_restore_stamina_confirm_yes_no_title", scene.MessageBox.LastPage.name);
            PageScene.Click(scene.Box, "m_NoButton");
            Player.Stamina = 20;
            Relogin();
            Host.Frames(2);
            Assert.False(shown[1].BlackoutScreen.activeSelf);
            shown[1].GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "0-1-1-2", 300));
            Assert.Equal("LevelFriendPage", scene.Content.LastPage.GetComponent<UIPage>().GetType().Name);

            // The helper list's part: the level is chosen and the battle page comes next.
            LevelSystem.Instance.Level = LevelSystem.Instance.Act.levels[1];
            Assert.True(scene.Content.PushPage("GoBattlePage", "none", false));
            Assert.True(Host.RunUntil(() => scene.Content.IsIdle && scene.Content.LastPage.name == "none", 300));
            PageScene.Click(scene.Content.LastPage, "FightButton");
            Assert.Equal("Success", RunConnection(Pending<RequestEnterLevel>()));
            Assert.True(Host.RunUntil(() => Application.loadedLevelName == "GamePlay", 300));
            LevelInfo built = LevelSystem.Instance.CurrentLevel;
            Assert.Equal("1-1-1-2", LevelSystem.Instance.LevelID);
            Assert.Equal(new uint[] { 1, 2 }, built.WaveList.Select(w => w.ID));
            Assert.Equal(new[] { 2, 1 }, built.WaveList[0].MonsterList.Select(m => m.ID));
            Assert.Equal(1f, LevelSystem.Instance.Difficulty);
            Assert.Equal(2, built.DifficultyInfoList.Count);
            Assert.Equal(15, PlayerSystem.Instance.Stamina);
            Assert.Equal(15, Player.Stamina);
            Assert.Equal("1-1-1-2", Player.EnteredLevel.ID);
        }
    }
}
