// Stand-in for the Unity player loop. The host (the example program or a test) calls Host.Frame():
// it advances Time by a fixed step and runs one frame: Start, Update, Invoke, coroutines,
// LateUpdate, end of frame, then the deferred Destroy calls. Scene holds the live objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Game time one frame advances, before Time.timeScale.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Unity logs an exception thrown by a script and goes on; a test may have it thrown instead.</summary>
        public static bool ThrowScriptExceptions;

        public static void Frame()
        {
            WWW.WaitForRequests();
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
        }
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            Objects.Clear();
            s_PendingDestroy.Clear();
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

        internal static void RunFrame()
        {
            foreach (Behaviour b in Running().ToList())
            {
                if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in Running().ToList())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Call(b, "Update");
            MonoBehaviour.RunInvokes();
            Coroutine.Resume(Coroutine.Phase.Update);
            foreach (Behaviour b in Running().ToList())
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            FlushDestroys();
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
