// The host's part of the program's start: the server settings and the data folder, the entry
// scene's root objects that the code looks up by name or type, and the frames. The FSM graphs the
// scene holds are engine assets that do not exist here: this class plays their part by calling the
// owner's methods the code names for each event. It holds no game logic.
using System.Collections.Generic;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public sealed class EntryScene
    {
        public readonly LoginManager Login;
        public readonly ContentPageSystem Content;

        /// <summary>The state of the "LoadingFlowControl" graph the host plays.</summary>
        public string State { get; private set; } = "Preload";

        /// <summary>What the flow waits for from the player, or null while it runs.</summary>
        public string WaitsFor { get; private set; }

        private int m_SeenFlowEvents;
        private readonly Dictionary<ServerConnection, int> m_SeenConnectionEvents = new Dictionary<ServerConnection, int>();

        /// <summary>Points the client at the server (e.g. "http://127.0.0.1:5080/") and the data
        /// folder, then creates the entry scene: its objects wake as Unity wakes a loaded scene.</summary>
        public static EntryScene Start(string server, string dataFolder)
        {
            ClientRequester.SERVICE_SERVER_IP = server;
            ContentManager.SERVER_HOST = server;
            ContentManager.PATCH_VERSION = "1";
            Application.persistentDataPath = dataFolder;

            // The connection UI prefab holds its script and the connection FSM.
            GameObject connectionUI = Resources.Load<GameObject>("Prefabs/UI/ServerConnectionUI");
            if (connectionUI.GetComponent<ServerConnection>() == null)
                connectionUI.AddComponent<ServerConnection>().FSM = connectionUI.AddComponent<PlayMakerFSM>();
            return new EntryScene();
        }

        private EntryScene()
        {
            new GameObject("Main").AddComponent<MainEntry>();
            new GameObject("EventSystem", typeof(EventSystem));

            GameObject flow = Inactive("LoadingFlowControl", null);
            Login = flow.AddComponent<LoginManager>();
            Login.FlowControlFSM = flow.AddComponent<PlayMakerFSM>();
            flow.SetActive(true);

            var boxes = new GameObject("MessageBoxCanvas", typeof(Canvas));
            new GameObject("MessageBox", typeof(UIPageSystem)).transform.SetParent(boxes.transform);
            GameObject content = Inactive("Content", new GameObject("UICanvas", typeof(Canvas)).transform);
            Content = content.AddComponent<ContentPageSystem>();
            Content.DefaultPage = Resources.Load<GameObject>(UIPageManager.UI_PAGE_FOLDER_PATH + "InverseEntryPage").GetComponent<InverseEntryPage>();
            content.SetActive(true);
        }

        private static GameObject Inactive(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(false);
            return go;
        }

        /// <summary>The title page the content page system shows under the others.</summary>
        public InverseEntryPage Title { get { return Content.GetPage<InverseEntryPage>(); } }

        /// <summary>
        /// Runs frames until the flow waits for the player and its pages are up; returns what it
        /// waits for, or null when maxFrames pass first.
        /// </summary>
        public string RunUntilPlayer(int maxFrames = 3000)
        {
            for (int frame = 0; frame < maxFrames; frame++)
            {
                PlayConnections();
                List<string> events = Login.FlowControlFSM.Fsm.ReceivedEvents;
                while (m_SeenFlowEvents < events.Count) OnFlowEvent(events[m_SeenFlowEvents++]);
                if (WaitsFor != null && UIPageManager.Instance.IsAllPageSystemIdle()) return WaitsFor;
                Host.Frame();
                // Content is decoded on a worker thread, which frames alone would outpace.
                System.Threading.Thread.Sleep(1);
            }
            return null;
        }

        /// <summary>
        /// Plays the part of the "LoadingFlowControl" graph: for each event the flow's owner or its
        /// pages send in a state, the owner's method the graph calls and the state it goes to.
        /// </summary>
        private void OnFlowEvent(string fsmEvent)
        {
            Debug.Log(string.Format("LoadingFlowControl: {0} in {1}", fsmEvent, State));
            switch (State + " " + fsmEvent)
            {
                case "Preload Done": State = "Title"; break;                              // localization preloaded, or
                case "Title Done": State = "Patch"; Login.InitContentManager(); break;    // the title page is up
                case "Patch Done":                                                        // the content is loaded
                    if (Login.HasPlayerInfo) { State = "Login"; Login.Login(); }
                    else { State = "NewAccount"; PushPage("CreateNewAccount"); WaitsFor = "a new account's name"; }
                    break;
                case "NewAccount Create":                                                 // the page asked the server
                    State = "Login"; WaitsFor = null;
                    new PageSystemPopPageAction { Behaviour = Content }.OnEnter();       // and goes
                    break;
                case "Login Yes": State = "Ready"; Title.CanStartTheGame = true; WaitsFor = "a tap on the title page"; break;
                case "Ready Start": State = "Game"; WaitsFor = null; Title.StartTheGame(); break;
            }
        }

        /// <summary>The graph's push action: the page goes over the title page, hiding it.</summary>
        private void PushPage(string name)
        {
            var page = new FsmVar(new FsmString { Value = name });
            new PageSystemPushPageAction { Behaviour = Content, Parameters = new[] { page }, HideLastFrame = true }.OnEnter();
        }

        /// <summary>
        /// Plays the part of each connection UI's FSM: "Request" makes the request; an outcome calls
        /// the handler the graph calls for it, then its exit, which destroys the connection UI.
        /// </summary>
        private void PlayConnections()
        {
            foreach (ServerConnection connection in Object.FindObjectsOfType<ServerConnection>())
            {
                List<string> events = connection.FSM.Fsm.ReceivedEvents;
                m_SeenConnectionEvents.TryGetValue(connection, out int seen);
                for (; seen < events.Count; seen++)
                {
                    switch (events[seen])
                    {
                        case "Request": connection.MakeRequest(); continue;
                        case "Success": connection.HandleConnectionSucceeded(); break;
                        case "TimeOut": connection.HandleConnectionTimeOut(); break;
                        default: connection.HandleConnectionFailed(); break;
                    }
                    connection.OnExit();
                    Object.Destroy(connection.gameObject);
                }
                m_SeenConnectionEvents[connection] = seen;
            }
        }
    }
}
