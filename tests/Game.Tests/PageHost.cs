using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The host's part of the UI: the scene's root objects with the names the code looks up (the
    /// "MessageBoxCanvas", a root canvas holding the "Content", "Cover" and "MessageBox" page
    /// systems and "TopMost"), and the wiring the page prefabs hold as assets (button clicks as
    /// persistent calls, the scripts a prefab carries under another name).
    /// </summary>
    internal sealed class PageScene
    {
        public readonly ContentPageSystem Content;
        public readonly UIPageSystem Cover, MessageBox;
        public readonly GameObject MessageBoxCanvas, TopMost;
        public readonly Button BackButton;

        public PageScene()
        {
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GameTests", System.IO.Path.GetRandomFileName());
            UIPopUpPageTask.ResetTasks();
            ContentPageSystem.HasNewsShowed = false;
            MessageBoxCanvas = UI("MessageBoxCanvas", null);
            MessageBoxCanvas.AddComponent<Canvas>();
            GameObject root = UI("UICanvas", null);
            root.AddComponent<Canvas>();
            root.AddComponent<Animator>();
            Cover = UI("Cover", root.transform).AddComponent<UIPageSystem>();
            MessageBox = UI("MessageBox", root.transform).AddComponent<UIPageSystem>();
            // A box opened from another box's button waits for that box to be popped.
            MessageBox.EnableQueuedTask = true;

            GameObject header = UI("Header", root.transform);
            BackButton = UI("BackButton", header.transform).AddComponent<Button>();
            GameObject title = UI("Title", header.transform);
            Content = UI("Content", root.transform).AddComponent<ContentPageSystem>();
            Content.PlayPageAnimation = true;
            Content.BackButton = BackButton.gameObject;
            Content.Title = title;
            Content.PageTitle = UI("TitleText", title.transform).AddComponent<LocalizationComponent>();
            Content.SortList = UI("SortList", header.transform);
            BackButton.onClick.AddListener(Content.OnBackButtonClick);
            TopMost = UI("TopMost", root.transform);

            WireMessageBox();
            var spinner = Prefab<ServerConnectionAnimation>(PathConfig.UI_PAGES_PATH + "LoadingPage");
            if (spinner.AnimationRoot == null)
            {
                spinner.AnimationRoot = AssetChild("Spinner", spinner.transform);
                spinner.Animator = spinner.AnimationRoot.AddComponent<Animator>();
            }
        }

        /// <summary>The message box shown last.</summary>
        public GameObject Box
        {
            get { return MessageBoxCanvas.transform.GetChild(MessageBoxCanvas.transform.childCount - 1).gameObject; }
        }

        /// <summary>Loads these localization rows (id, text) through the client's own path; none
        /// clears them.</summary>
        public static void Localize(params string[] idThenText)
        {
            var content = new LocalizationContent();
            content.languages.Add("TraditionalChinese#zh-tw");
            for (int i = 0; i + 1 < idThenText.Length; i += 2)
            {
                var row = new LocalizationRow { id = idThenText[i] };
                row.values.Add(idThenText[i + 1]);
                content.locUI.Add(row);
            }
            SSLocalization.Instance.Load(content);
        }

        /// <summary>The scroll view a text page's prefab holds: a vertical scroll window whose
        /// content lays out the texts, each with its layout element.</summary>
        public static VerticalScrollWindow TextScroll(Transform page, params Text[] texts)
        {
            GameObject view = AssetChild("ScrollView", page);
            ((RectTransform)view.transform).sizeDelta = new Vector2(600f, 300f);
            var window = view.AddComponent<VerticalScrollWindow>();
            window.GetComponent<ScrollRect>().content = (RectTransform)AssetChild("Content", view.transform).transform;
            foreach (Text text in texts)
            {
                text.transform.SetParent(window.GetComponent<ScrollRect>().content, false);
                text.gameObject.AddComponent<LayoutElement>();
            }
            return window;
        }

        /// <summary>Hands these reply packets (id, schema) to the client as a reply of the server
        /// does: read through the reply registry into a group that the packet processors get.</summary>
        public static void Deliver(params object[] idThenData)
        {
            var group = new ServerRepliedPacketGroup(new ReplyPacketSchema());
            for (int i = 0; i + 1 < idThenData.Length; i += 2)
            {
                IPacketReadable packet = ServerReplyRegistry.CreatePacket((uint)(PacketIDType)idThenData[i]);
                var bytes = new System.IO.MemoryStream();
                ProtoBuf.Serializer.NonGeneric.Serialize(bytes, idThenData[i + 1]);
                packet.Deserialize(bytes.ToArray());
                packet.Collect(group);
            }
            PacketActionManager.Instance.Process(group);
        }

        /// <summary>A copy of the page prefab of that name placed in the scene under the parent, as a
        /// scene holds a page it does not push.</summary>
        public static T ScenePage<T>(Transform parent) where T : UIPage
        {
            GameObject prefab = Resources.Load<GameObject>(PathConfig.UI_PAGES_PATH + typeof(T).Name);
            return Object.Instantiate(prefab, parent).GetComponent<T>();
        }

        public static GameObject UI(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>The cached page prefab with the script T it carries added when missing.</summary>
        public static T Prefab<T>(string path) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            return prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
        }

        /// <summary>A UI object outside the scene, as an asset is; under the prefab when one is given.</summary>
        public static GameObject AssetChild(string name, Transform prefab = null)
        {
            var go = new GameObject(name, true);
            go.ReplaceTransform(typeof(RectTransform));
            go.transform.SetParent(prefab, false);
            return go;
        }

        /// <summary>A button of a prefab (its child of that name, made when missing) whose click
        /// calls the given method of the prefab's script, as the prefab's OnClick list holds it.</summary>
        public static Button Wire(Component script, string buttonName, UnityAction call)
        {
            Transform child = script.transform.Find(buttonName);
            GameObject go = child != null ? child.gameObject : AssetChild(buttonName, script.transform);
            Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
            if (button.onClick.GetPersistentEventCount() == 0) button.onClick.AddPersistentListener(call);
            return button;
        }

        private static void WireMessageBox()
        {
            var box = Prefab<MessageBoxComponent>(PathConfig.GAMEPLAY_PREFABS_PATH + "MessageBox");
            Wire(box, "m_OKButton", box.OnOKEvent);
            Wire(box, "m_YesButton", box.OnYesEvent);
            Wire(box, "m_NoButton", box.OnNoEvent);
            Wire(box, "m_CloseButton", box.OnCloseEvent);
        }

        /// <summary>Clicks the button at that path under the object.</summary>
        public static void Click(GameObject under, string buttonName)
        {
            Find<Button>(under, buttonName).onClick.Invoke();
        }

        /// <summary>The component T of the child at that path.</summary>
        public static T Find<T>(GameObject under, string path) where T : Component
        {
            return under.transform.Find(path).GetComponent<T>();
        }

        /// <summary>The text of the child at that path.</summary>
        public static string Text(GameObject under, string name)
        {
            return Find<Text>(under, name).text;
        }
    }
}
