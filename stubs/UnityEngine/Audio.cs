// Stand-in for UnityEngine.AudioSource: it holds its clip and settings; nothing is heard. A clip
// plays for one second (it holds no sound data), or until Stop when it loops.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioSource : Behaviour
    {
        internal const float ClipLength = 1f;
        [NonSerialized] private float m_PlayedAt = float.NegativeInfinity;
        [NonSerialized] private bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time < m_PlayedAt + ClipLength); } }

        public void Play() { m_Playing = true; m_PlayedAt = Time.time; }
        public void Stop() { m_Playing = false; }
    }
}
