// Stand-in for UnityEngine.Animator and the legacy Animation. No clip or controller data exists:
// every state lasts one second (AnimatorStateInfo.length), the Animator keeps its parameters, Play
// makes a state current at once (on one layer, "Base Layer"), and while the component is enabled its
// state time grows with game time, so normalizedTime passes 1 and wait loops end.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_ShortName;
        internal float m_Time;
        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_ShortName; } }
        public float length { get { return Animator.StateLength; } }
        public float normalizedTime { get { return m_Time / Animator.StateLength; } }
        /// <summary>Matches the state's name or its "Layer.Name" path.</summary>
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_ShortName;
        }
    }

    public class Animator : Behaviour
    {
        internal const float StateLength = 1f;
        private const string Layer = "Base Layer";
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        [NonSerialized] private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        [NonSerialized] private AnimatorStateInfo m_State = new AnimatorStateInfo { m_FullPath = StringToHash(Layer + ".Entry"), m_ShortName = StringToHash("Entry") };

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>Unity's hash: the CRC-32 of the UTF-8 text.</summary>
        public static int StringToHash(string name)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1));
            }
            int hash = (int)~c;
            lock (s_Names) s_Names[hash] = name;
            return hash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_State; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int dot = stateName.LastIndexOf('.');
            string shortName = dot < 0 ? stateName : stateName.Substring(dot + 1);
            Enter(StringToHash(dot < 0 ? Layer + "." + stateName : stateName), StringToHash(shortName), normalizedTime);
        }
        /// <summary>By the hash of a name or of a "Layer.Name" path.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string name;
            lock (s_Names) s_Names.TryGetValue(stateNameHash, out name);
            if (name != null) Play(name, layer, normalizedTime);
            else Enter(stateNameHash, stateNameHash, normalizedTime);
        }

        /// <summary>As in Unity, negative infinity restarts another state and lets the current one run on.</summary>
        private void Enter(int fullPath, int shortName, float normalizedTime)
        {
            bool same = m_State.m_FullPath == fullPath;
            m_State.m_FullPath = fullPath;
            m_State.m_ShortName = shortName;
            if (!float.IsNegativeInfinity(normalizedTime)) m_State.m_Time = normalizedTime * StateLength;
            else if (!same) m_State.m_Time = 0f;
        }

        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Parameters[id] = true; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public float GetFloat(string name) { return Get<float>(name); }
        private T Get<T>(string name) { return m_Parameters.TryGetValue(StringToHash(name), out object v) && v is T t ? t : default(T); }

        private void Update() { m_State.m_Time += Time.deltaTime * m_Speed; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>Unity calls this AnimationState; the stand-in names it apart so that files importing
    /// both UnityEngine and Spine keep meaning Spine's AnimationState.</summary>
    public class AnimationClipState
    {
        internal float m_Time;
        internal bool m_Enabled;
        public string name { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return Animator.StateLength; } }
        public float normalizedTime { get { return m_Time / length; } set { m_Time = value * length; } }
    }

    /// <summary>The legacy Animation: any clip name answers, each one second long. A playing clip
    /// advances with game time; a Once or Default clip stops at its end, the others play on.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, AnimationClipState> m_States = new Dictionary<string, AnimationClipState>();

        public AnimationClipState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!m_States.TryGetValue(name, out AnimationClipState s)) m_States[name] = s = new AnimationClipState { name = name };
                return s;
            }
        }
        public bool isPlaying { get { foreach (AnimationClipState s in m_States.Values) if (s.m_Enabled) return true; return false; } }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            foreach (AnimationClipState s in m_States.Values) s.m_Enabled = false;
            AnimationClipState state = this[animation];
            state.m_Time = 0f;
            state.m_Enabled = true;
            return true;
        }

        private void Update()
        {
            foreach (AnimationClipState s in m_States.Values)
            {
                if (!s.m_Enabled) continue;
                s.m_Time += Time.deltaTime;
                if (s.m_Time >= s.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default))
                {
                    s.m_Enabled = false;
                    s.m_Time = 0f;
                }
            }
        }
    }
}
