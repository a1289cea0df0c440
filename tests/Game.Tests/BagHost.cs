using System;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The host's part for the bag, hero and team jobs: the page scene with the header's right and
    /// sell buttons, the content loaded, the shared systems started as the entry scene starts them,
    /// a new account logged in (its bag and teams received), and the bag grid's cell asset. Each test
    /// starts as a fresh client process.
    /// </summary>
    public abstract class BagHost : AccountHost
    {
        internal readonly PageScene Scene;
        /// <summary>The main menu, whose buttons switch the content pages.</summary>
        protected readonly MainMenuPage Menu;

        protected BagHost()
        {
            Scene = new PageScene();
            // As the scene holds them: a box opened from another box's button waits for it to close,
            // and a content page whose end fails (a team that does not verify) stays.
            Scene.MessageBox.EnableQueuedTask = true;
            Scene.Content.StuckPage = true;
            Transform header = Scene.BackButton.transform.parent;
            GameObject right = PageScene.UI("RightButton", header);
            right.AddComponent<PageEdgeRightButton>();
            right.AddComponent<PageEdgeButtonGroup>().ContentPageSystem = Scene.Content;
            Scene.Content.RightButton = right;
            Scene.Content.SellButton = PageScene.UI("SellButton", header);
            Scene.Content.SellButton.AddComponent<Button>();

            BagPage bag = Prefab<BagPage>();
            bag.SortOption.SetActive(false);
            Grid(bag.BagUI);
            Grid(Prefab<HeroPowerupPage>().BagUI);
            TeamMemberPage members = Prefab<TeamMemberPage>();
            Grid(members.BagUI);
            foreach (Image member in members.Members)
                if (member.GetComponent<ClickDetector>() == null) member.gameObject.AddComponent<ClickDetector>();
            Prefab<HeroDetailPage>();
            Prefab<ItemMenuPage>();
            ScrollWindow teams = Prefab<EditTeamPage>().TeamUI.ScrollWindow;
            if (teams.ItemTemplate == null)
            {
                ((RectTransform)teams.transform).sizeDelta = new Vector2(600f, 400f);
                teams.ScrollRect.content = (RectTransform)PageScene.AssetChild("Content", teams.transform).transform;
                teams.ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/EditTeamItem");
                teams.ItemTemplate.AddComponent<LayoutElement>();
                FillParts(teams.ItemTemplate.GetComponent<EditTeamItem>());
            }
            Menu = PageScene.ScenePage<MainMenuPage>(Scene.Content.transform.parent);
            Menu.m_PageSystem = Scene.Content;
            ContentHost.Load(Server);
            ManagerList.Instance.Initialize();
            Host.Frame();
            Assert.Equal("Success", RunConnection(ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"))));
            Assert.True(ContentHost.RunUntil(() => BagSystem.Instance.IsReady && TeamSystem.Instance.IsTeamSystemReady));
        }

        /// <summary>The prefab of that page as the asset holds it: the elements of its scripts'
        /// arrays of UI parts (gems, slots, faces) and their bag cards filled.</summary>
        protected static T Prefab<T>() where T : UIPage
        {
            T page = PageScene.Prefab<T>(PathConfig.UI_PAGES_PATH + typeof(T).Name);
            foreach (MonoBehaviour script in page.GetComponentsInChildren<MonoBehaviour>(true)) FillParts(script);
            return page;
        }

        protected static void FillParts(Component script)
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(BagItem) && f.GetValue(script) as Object == null)
                {
                    GameObject card = Resources.Load<GameObject>("Prefabs/UI/" + script.GetType().Name + "/" + f.Name + "/BagItem");
                    card.transform.SetParent(script.transform, false);
                    f.SetValue(script, card.GetComponent<BagItem>());
                }
                if (!(f.GetValue(script) is Object[] parts)) continue;
                Type type = f.FieldType.GetElementType();
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i] != null) continue;
                    GameObject part = PageScene.AssetChild(f.Name + i, script.transform);
                    parts[i] = type == typeof(GameObject) ? part : type == typeof(RectTransform) ? part.transform : part.AddComponent(type);
                }
            }
        }

        /// <summary>The bag grid of a page asset: its size, five columns and the cell asset.</summary>
        private static void Grid(BagUI bag)
        {
            VerticalInfiniteScrollWindow window = bag.ScrollWindow;
            if (window.ItemTemplate != null) return;
            ((RectTransform)window.transform).sizeDelta = new Vector2(500f, 400f);
            window.ColumnCount = 5;
            window.ItemTemplate = Resources.Load<GameObject>("Prefabs/UI/BagItem");
            ((RectTransform)window.ItemTemplate.transform).sizeDelta = new Vector2(100f, 100f);
        }

        protected GameServer.Player Player
        {
            get { return Server.FindPlayer(PlayerSystem.Instance.PlayerInfo.PlayerID); }
        }

        /// <summary>Pushes the page (its id: a GUID for a unit's page) and waits for it.</summary>
        protected static T Open<T>(UIPageSystem system, string name, string id = null) where T : UIPage
        {
            Assert.True(system.PushPage(name, id ?? name, false));
            Assert.True(Host.RunUntil(() => system.IsIdle, 300));
            return system.LastPage.GetComponent<T>();
        }

        /// <summary>The grid's cells as they now show, in order.</summary>
        protected static BagItem[] Cells(BagUI bag)
        {
            Transform content = bag.ScrollWindow.ContentRect;
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<BagItem>())
                .Where(c => c.gameObject.activeSelf).ToArray();
        }

        protected static BagItem Cell(BagUI bag, ulong guid)
        {
            return Cells(bag).First(c => c.Data.GUID == guid && !c.Data.IsEmptyItem);
        }

        /// <summary>A tap on the cell, as the EventSystem hands it to its event behaviour.</summary>
        protected static void Tap(BagItem cell)
        {
            var tap = new PointerEventData(EventSystem.current) { clickCount = 1, pointerPress = cell.EventHandler.gameObject };
            cell.EventHandler.OnPointerDown(tap);
            cell.EventHandler.OnPointerUp(tap);
        }

        /// <summary>A press held for more than a second, then released.</summary>
        protected static void LongPress(BagItem cell)
        {
            var press = new PointerEventData(EventSystem.current) { clickCount = 1, pointerPress = cell.EventHandler.gameObject };
            cell.EventHandler.OnPointerDown(press);
            Host.Frames(40);
            cell.EventHandler.OnPointerUp(press);
        }

        /// <summary>Plays the connection FSM of the request the pages make next.</summary>
        protected static string Reply()
        {
            Func<ServerConnection> made = () => Object.FindObjectsOfType<ServerConnection>().SingleOrDefault(c => c.FSM.Fsm.ReceivedEvents.Count == 1);
            Assert.True(Host.RunUntil(() => made() != null, 300), "no request");
            ServerConnection connection = made();
            return RunConnection(connection);
        }
    }
}
