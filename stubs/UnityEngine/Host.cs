// Stand-in for the Unity player loop. The host (the example program or a test) calls Host.Frame():
// it advances Time by a fixed step and runs one frame: the SDK callbacks due, Start, Update, Invoke,
// coroutines, LateUpdate, OnGUI, end of frame, the deferred Destroy calls, then a requested scene
// load and Quit. Scene holds the live objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

// The tests reach the stand-ins' test-only hooks (such as completing a purchase); the game code cannot.
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Game time one frame advances, before Time.timeScale.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Real seconds a frame waits, at most, for the requests in flight; 0 lets a frame
        /// run on at once (a test of a server that never answers).</summary>
        public static float RequestWait = 10f;

        /// <summary>Unity logs an exception thrown by a script and goes on; a test may have it thrown instead.</summary>
        public static bool ThrowScriptExceptions;

        /// <summary>The scenes of the build, by index; Application.LoadLevel knows only these.</summary>
        public static string[] Levels = { "EntryScene", "MainMenu", "GamePlay", "StoryScene" };

        /// <summary>Raised after a scene load, with the scene's name: the host creates its objects here.</summary>
        public static event Action<string> LevelLoaded;

        /// <summary>Set by Application.Quit; the host stops running frames.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void RaiseLevelLoaded(string level) { LevelLoaded?.Invoke(level); }

        public static void Frame()
        {
            WWW.WaitForRequests(RequestWait);
            Time.Advance(FrameTime);
            Scene.RunFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds; false when maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Destroys every live object and resets time: a fresh, empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.Objects.Where(g => g.transform.parent == null).ToList()) Scene.DestroyNow(go);
            Scene.Clear();
            Time.Reset();
            Application.loadedLevelName = Levels[0];
            QuitRequested = false;
        }
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Action> s_Later = new List<Action>();
        private static string s_PendingLevel;
        private static AsyncOperation s_PendingLoad;
        private static bool s_QuitSent;

        internal static void Clear()
        {
            Objects.Clear();
            s_PendingDestroy.Clear();
            s_Later.Clear();
            s_PendingLevel = null;
            s_PendingLoad = null;
            s_QuitSent = false;
            Coroutine.All.Clear();
            MonoBehaviour.Invokes.Clear();
        }

        /// <summary>Puts an object and its children in the scene, then wakes them.</summary>
        internal static void Register(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                if (go.m_InScene) continue;
                go.m_InScene = true;
                Objects.Add(go);
            }
            Activate(all);
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, into);
        }

        /// <summary>Awake then OnEnable for each behaviour that is now active and not yet woken or enabled.</summary>
        internal static void Activate(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                if (!go.m_InScene || go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray()) Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_Destroyed || !b.gameObject.m_InScene || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Sleep(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Deactivate(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                {
                    Sleep(c);
                    if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
                }
        }

        internal static MethodInfo FindMethod(Type type, string name, Type argType = null)
        {
            var key = (type, argType == null ? name : name + "/" + argType.FullName);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && (argType == typeof(void) || ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a Unity message by name; a message that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Component target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object result = Invoke(m, target, null);
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>Unity logs an exception from a script and goes on; a test may ask to have it thrown.</summary>
        internal static bool ThrowExceptions => Host.ThrowScriptExceptions;

        internal static IEnumerable<Object> LiveObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        private static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Enabled && !b.m_Destroyed && b.m_EnableCalled) yield return b;
            }
        }

        /// <summary>Runs an SDK's callback at the start of the next frame, as a plug-in's message arrives.</summary>
        internal static void Later(Action action) { s_Later.Add(action); }

        internal static void RequestLevel(string name, AsyncOperation op)
        {
            if (Array.IndexOf(Host.Levels, name) < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLevel = name;
            s_PendingLoad = op;
        }

        private static void RunLater()
        {
            Action[] due = s_Later.ToArray();
            s_Later.Clear();
            foreach (Action a in due)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (ThrowExceptions) throw;
                }
            }
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then reports the new scene.</summary>
        private static void LoadPendingLevel()
        {
            string level = s_PendingLevel;
            AsyncOperation op = s_PendingLoad;
            s_PendingLevel = null;
            s_PendingLoad = null;
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.m_DontDestroyOnLoad).ToList()) DestroyNow(go);
            Application.loadedLevelName = level;
            Time.LevelLoaded();
            if (op != null) op.isDone = true;
            Host.RaiseLevelLoaded(level);
        }

        private static void CallAll(string message)
        {
            foreach (Behaviour b in Running().ToList())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Call(b, message);
        }

        internal static void RunFrame()
        {
            RunLater();
            foreach (Behaviour b in Running().ToList())
            {
                if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
            CallAll("Update");
            MonoBehaviour.RunInvokes();
            Coroutine.Resume(Coroutine.Phase.Update);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            FlushDestroys();
            if (s_PendingLevel != null) LoadPendingLevel();
            if (Host.QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (Behaviour b in Running().ToList()) Call(b, "OnApplicationQuit");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void FlushDestroys()
        {
            var due = s_PendingDestroy.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                Deactivate(all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken) Call(b, "OnDestroy");
                go.transform.DetachFromParent();
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    Objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                Sleep(c);
                if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
                if (c is Behaviour b && b.m_Awoken) Call(b, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }
    }
}
