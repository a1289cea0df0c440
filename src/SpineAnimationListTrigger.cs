/*
 * Restarts the idle animation on every Spine skeleton under this object.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class SpineAnimationListTrigger : MonoBehaviour
    {
        public void Play()
        {
            SkeletonAnimation[] skeletons = GetComponentsInChildren<SkeletonAnimation>();
            if(skeletons != null)
            {
                for(int index = 0; index < skeletons.Length; ++index)
                {
                    SkeletonAnimation skeleton = skeletons[index];
                    if(null != skeleton && skeleton.state != null)
                    {
                        // Track 0 is cleared first, so the queued idle starts right away instead
                        // of after the current animation. It uses each skeleton's own loop setting
                        // and no delay.
                        skeleton.state.ClearTrack(0);
                        skeleton.state.AddAnimation(0,"idle", skeleton.loop, 0);
                    }
                }
            }
        }
    } //Class: SpineAnimationListTrigger

}//Namespace: GalriVo.Inverse
