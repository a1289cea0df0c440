// Stand-in for Unity coroutines and yield instructions: yield null, WaitForSeconds (game time),
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, a nested IEnumerator, a Coroutine,
// an AsyncOperation and a CustomYieldInstruction (WWW) until done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame }
        internal static readonly List<Coroutine> All = new List<Coroutine>();

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        private object m_Waiting;
        private int m_ReadyFrame;
        private float m_ReadyTime;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            All.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in All.Where(c => c.m_Owner == (object)owner && match(c)).ToList()) c.Finish();
        }
        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        private void Finish()
        {
            m_Done = true;
            All.Remove(this);
        }

        /// <summary>Runs the routine until its next yield and records what it waits for.</summary>
        private void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Finish();
                    Debug.LogException(e);
                    if (Host.ThrowScriptExceptions) throw;
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Waiting = y;
                m_ReadyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) m_ReadyTime = Time.time + w.m_Seconds;
                else if (y is WaitForSecondsRealtime r) m_ReadyTime = Time.realtimeSinceStartup + r.waitTime;
                return;
            }
        }

        private bool Ready(Phase phase)
        {
            object y = m_Waiting;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update || Time.frameCount < m_ReadyFrame) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.time >= m_ReadyTime;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= m_ReadyTime;
                case Coroutine c: return c.m_Done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction ci: return !ci.keepWaiting;
                default: return true;
            }
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in All.ToList())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.Finish(); continue; }
                if (c.Ready(phase)) c.Step();
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// This stub has no fixed step, so a coroutine waiting on this resumes on the next frame's
    /// Update pass; Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_Until;
        public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = Time.realtimeSinceStartup + time; }
        public float waitTime { get; set; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>
        /// This stub only ever reports 0 or 1, while Unity reports values in between as a load
        /// runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>
        /// This stub stores the flag but never reads it; in Unity, false holds a scene load at 0.9
        /// progress until it is set to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}
