// Stand-in for the spine-unity components, in the global namespace as the code uses them:
// SkeletonDataAsset (a blank asset naming its skeleton), SkeletonRenderer (builds the Skeleton when
// it wakes or is Reset; a blank one without a data asset) and SkeletonAnimation (its AnimationState
// advances by the scaled game time each frame). Nothing is drawn.
using System;
using Spine;
using UnityEngine;

public class SkeletonDataAsset : UnityEngine.Object
{
    [NonSerialized] private SkeletonData m_Data;
    public SkeletonData GetSkeletonData(bool quiet) { return m_Data ?? (m_Data = new SkeletonData(name)); }
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    [NonSerialized] public Skeleton skeleton;

    protected SkeletonData Data { get { return skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData(""); } }

    /// <summary>Builds the skeleton anew from skeletonDataAsset.</summary>
    public virtual void Reset() { skeleton = new Skeleton(Data); }

    private void Awake() { Reset(); }
}

public class SkeletonAnimation : SkeletonRenderer
{
    [NonSerialized] public Spine.AnimationState state;
    [SerializeField] private string _animationName = "";
    public bool loop;
    public float timeScale = 1f;

    /// <summary>The animation on track 0; setting a new name starts it there, an empty one clears the track.</summary>
    public string AnimationName
    {
        get
        {
            TrackEntry entry = state != null ? state.GetCurrent(0) : null;
            return entry != null ? entry.Animation.Name : null;
        }
        set
        {
            if (value == _animationName) return;
            _animationName = value;
            if (state == null) return;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState(skeleton.Data);
        if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
    }

    private void Update()
    {
        state.Update(Time.deltaTime * timeScale);
        state.Apply(skeleton);
    }
}
