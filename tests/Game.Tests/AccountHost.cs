using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The host's part for the account jobs: the scene objects the login flow looks up, page systems
    /// as the scenes hold them, the message boxes, a client restart and the developer server table.
    /// Each test starts as a fresh client process.
    /// </summary>
    public abstract class AccountHost : ServerTest
    {
        private string m_ResourcesRoot;

        protected AccountHost()
        {
            ResetStatics();
        }

        public override void Dispose()
        {
            base.Dispose();
            if (m_ResourcesRoot != null)
            {
                UnityEngine.Object.DestroyImmediate(Resources.Load<TextAsset>("GameData/ServerIPConfig"));
                Resources.Root = m_ResourcesRoot;
            }
            ResetStatics();
        }

        /// <summary>The entry scene: the event system, the message box canvas with its page system, and
        /// "LoadingFlowControl" with the flow FSM and LoginManager (awake, started).</summary>
        protected static LoginManager EntryScene()
        {
            new GameObject("EventSystem", typeof(EventSystem));
            var canvas = new GameObject("MessageBoxCanvas", typeof(Canvas));
            // The message box system queues its pages: a box opened from another box's button waits
            // for that box to be popped (the locale double-confirm).
            var boxes = new GameObject("MessageBox", typeof(UIPageSystem));
            boxes.transform.SetParent(canvas.transform);
            boxes.GetComponent<UIPageSystem>().EnableQueuedTask = true;
            var flow = new GameObject("LoadingFlowControl");
            flow.SetActive(false);
            LoginManager login = flow.AddComponent<LoginManager>();
            login.FlowControlFSM = flow.AddComponent<PlayMakerFSM>();
            flow.SetActive(true);
            Host.Frame();
            return login;
        }

        /// <summary>A page system on its own canvas; a ContentPageSystem gets its back button and title.</summary>
        protected static T PageSystem<T>(string name) where T : UIPageSystem
        {
            var go = new GameObject(name);
            go.transform.SetParent(new GameObject(name + "Canvas", typeof(Canvas)).transform);
            go.SetActive(false);
            T system = go.AddComponent<T>();
            if (system is ContentPageSystem content)
            {
                content.BackButton = new GameObject("BackButton");
                content.Title = new GameObject("Title");
            }
            go.SetActive(true);
            return system;
        }

        protected static T Push<T>(UIPageSystem system, string name) where T : UIPage
        {
            if (!system.PushPage(name, name, false)) throw new InvalidOperationException("Refused: " + name);
            Host.RunUntil(() => system.IsIdle, 60);
            return system.LastPage.GetComponent<T>();
        }

        /// <summary>Plays the connection FSM for the request just made and destroys its UI, as the
        /// FSM's last state does; returns the outcome event.</summary>
        protected static string Answer()
        {
            ServerConnection connection = UnityEngine.Object.FindObjectsOfType<ServerConnection>().Single(c => c.FSM.Fsm.ReceivedEvents.Count == 1);
            string outcome = RunConnection(connection);
            UnityEngine.Object.Destroy(connection.gameObject);
            return outcome;
        }

        protected static string Request(ClientRequester request)
        {
            ServerConnection.CreateServerConnectionUI(request);
            return Answer();
        }

        /// <summary>The message box on top once its page is up (the prefab's buttons call its
        /// OnYesEvent, OnNoEvent and OnOKEvent).</summary>
        protected static MessageBoxComponent Box()
        {
            Host.Frames(2);
            return UnityEngine.Object.FindObjectsOfType<MessageBoxComponent>().Last(b => b.GetMessageBoxActive());
        }

        protected static string Title(MessageBoxComponent box) { return Field<Text>(box, "m_TitleText").text; }

        protected static string Content(MessageBoxComponent box) { return Field<Text>(box, "m_ContentText").text; }

        protected static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        protected static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>A fresh client process on the same device: the scene goes, the client's statics
        /// start again, PlayerPrefs stay, and the host points the client at the server.</summary>
        protected void Restart()
        {
            Host.Reset();
            ResetStatics();
            ClientRequester.SERVICE_SERVER_IP = Server.Address;
        }

        /// <summary>The same on another device: its own data folder.</summary>
        protected void NewDevice()
        {
            Restart();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Path.GetRandomFileName());
        }

        /// <summary>A developer build's server table (the TextAsset ServerIPConfig reads), made by the host.</summary>
        protected void ServerTable(params ServerIPConfig.Entry[] entries)
        {
            m_ResourcesRoot = Resources.Root;
            Resources.Root = Path.Combine(Application.persistentDataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(Resources.Root, "GameData"));
            File.WriteAllText(Path.Combine(Resources.Root, "GameData", "ServerIPConfig.json"), JsonConvert.SerializeObject(entries));
            ResetStatics();
        }

        /// <summary>A type without static initializers gets every static back to its default;
        /// elsewhere the singletons are cleared.</summary>
        private static void ResetStatics()
        {
            foreach (Type type in typeof(PlayerSystem).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && (type.TypeInitializer == null || f.FieldType == type))
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
    }
}
