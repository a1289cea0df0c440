// Stand-in for UnityEngine.Events: UnityAction and UnityEvent. Invoke runs the persistent calls (the
// wiring an asset holds, as the inspector makes it), then the listeners added with AddListener, in
// order; a run or a test clicks a button by invoking its event. As in Unity, Instantiate copies the
// persistent calls, pointed at the copies of their targets, and not the listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        /// <summary>A call stored in an asset: a method of an object, by name.</summary>
        [Serializable]
        internal sealed class PersistentCall
        {
            public Object Target;
            public string MethodName;
        }

        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<TAction> m_Listeners = new List<TAction>();

        public void AddListener(TAction call) { m_Listeners.Add(call); }
        public void RemoveListener(TAction call) { m_Listeners.Remove(call); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        /// <summary>The host's part of an asset (what the inspector's wiring does): the call's
        /// target must be an engine object, whose method is then called by name.</summary>
        internal void AddPersistentListener(TAction call)
        {
            m_PersistentCalls.Add(new PersistentCall { Target = (Object)call.Target, MethodName = call.Method.Name });
        }

        /// <summary>Runs the persistent calls whose target still lives, with the event's argument
        /// when the method takes one.</summary>
        protected void InvokePersistent(Type argType, object[] args)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
            {
                if (p.Target == null) continue;
                System.Reflection.MethodInfo m = argType != null ? Scene.FindMethod(p.Target.GetType(), p.MethodName, argType) : null;
                if (m != null) Scene.Invoke(m, p.Target, args);
                else if ((m = Scene.FindMethod(p.Target.GetType(), p.MethodName)) != null) Scene.Invoke(m, p.Target, null);
            }
        }

        /// <summary>The listeners as they were when the event was raised.</summary>
        protected TAction[] Calls() { return m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            InvokePersistent(null, null);
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent(typeof(T0), new object[] { arg0 });
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}
