// Stand-in for the spine-csharp runtime (the pre-3.5 API): Skeleton, Bone, Slot with its
// attachment, the attachment types, and AnimationState with its tracks. No skeleton files exist:
// a skeleton's bones, skins and animations are made when first named, every animation lasts one
// second, and bones stay at the skeleton's origin. AnimationState advances when its
// SkeletonAnimation updates each frame: Complete fires when a track's animation reaches its end
// (each loop, for a looping one), End when an entry is replaced, cleared, or has played to its end.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class SkeletonData
    {
        private readonly Dictionary<string, Animation> m_Animations = new Dictionary<string, Animation>();
        public SkeletonData(string name) { Name = name; }
        public string Name { get; private set; }
        public Animation FindAnimation(string name)
        {
            if (!m_Animations.TryGetValue(name, out Animation a)) m_Animations[name] = a = new Animation(name, 1f);
            return a;
        }
    }

    public class Bone
    {
        public Bone(string name) { Name = name; }
        public string Name { get; private set; }
        public float WorldX { get; set; }
        public float WorldY { get; set; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Attachment
    {
        public string Name { get; set; }
    }
    public class RegionAttachment : Attachment { public object RendererObject { get; set; } }
    public class MeshAttachment : Attachment { public object RendererObject { get; set; } }
    public class SkinnedMeshAttachment : Attachment { public object RendererObject { get; set; } }

    public class AtlasPage { public object rendererObject; }
    public class AtlasRegion { public AtlasPage page; }

    public class Slot
    {
        /// <summary>The attachment shown; a field, as the code reads it.</summary>
        public Attachment attachment;
        public Attachment Attachment { get { return attachment; } set { attachment = value; } }
    }

    public class Skeleton
    {
        private readonly List<Bone> m_Bones = new List<Bone>();
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; private set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public Skin Skin { get; private set; }
        /// <summary>The slots in drawing order; a skeleton without data has none.</summary>
        public List<Slot> DrawOrder { get; } = new List<Slot>();

        public void SetSkin(string skinName) { Skin = new Skin(skinName); }
        public Bone FindBone(string boneName)
        {
            Bone bone = m_Bones.Find(b => b.Name == boneName);
            if (bone == null) m_Bones.Add(bone = new Bone(boneName));
            return bone;
        }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float lastTime = -1f;
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float Time { get; set; }
        public float EndTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public event AnimationState.StartEndDelegate End;
        public event AnimationState.CompleteDelegate Complete;
        internal void OnEnd(AnimationState state, int index) { End?.Invoke(state, index); }
        internal void OnComplete(AnimationState state, int index, int loopCount) { Complete?.Invoke(state, index, loopCount); }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event CompleteDelegate Complete;

        private readonly SkeletonData m_Data;
        private readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
        public AnimationState(SkeletonData data) { m_Data = data; }
        public float TimeScale { get; set; } = 1f;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null; }

        private TrackEntry ExpandToIndex(int index)
        {
            while (m_Tracks.Count <= index) m_Tracks.Add(null);
            return m_Tracks[index];
        }

        private TrackEntry NewEntry(string animationName, bool loop)
        {
            Animation animation = m_Data.FindAnimation(animationName);
            return new TrackEntry { Animation = animation, Loop = loop, EndTime = animation.Duration };
        }

        private void SetCurrent(int index, TrackEntry entry)
        {
            TrackEntry current = ExpandToIndex(index);
            if (current != null)
            {
                current.OnEnd(this, index);
                End?.Invoke(this, index);
            }
            m_Tracks[index] = entry;
            Start?.Invoke(this, index);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues after the track's last entry; a delay of 0 or less starts it when that one ends.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            TrackEntry last = ExpandToIndex(trackIndex);
            if (last != null)
            {
                while (last.next != null) last = last.next;
                last.next = entry;
            }
            else m_Tracks[trackIndex] = entry;
            if (delay <= 0f) delay = last != null ? delay + last.EndTime : 0f;
            entry.Delay = delay;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            current.OnEnd(this, trackIndex);
            End?.Invoke(this, trackIndex);
            m_Tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < m_Tracks.Count; i++) ClearTrack(i);
        }

        /// <summary>Advances the tracks: a queued entry takes over when due; a played one-shot entry ends.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry current = m_Tracks[i];
                if (current == null) continue;
                current.Time += delta * current.TimeScale;
                TrackEntry next = current.next;
                if (next != null)
                {
                    next.Time = current.lastTime - next.Delay;
                    if (next.Time >= 0f) SetCurrent(i, next);
                }
                else if (!current.Loop && current.lastTime >= current.EndTime) ClearTrack(i);
            }
        }

        /// <summary>Poses the skeleton (nothing to pose here) and raises Complete as each entry reaches its end.</summary>
        public void Apply(Skeleton skeleton)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry current = m_Tracks[i];
                if (current == null) continue;
                float time = current.Time, last = current.lastTime, end = current.EndTime;
                if (end > 0f && (current.Loop ? last % end > time % end : last < end && time >= end))
                {
                    int count = (int)(time / end);
                    current.OnComplete(this, i, count);
                    Complete?.Invoke(this, i, count);
                }
                current.lastTime = current.Time;
            }
        }
    }
}
