using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Passes an animation's end on to code. The clip's animation event calls OnAnimationFinished
    /// on this object, which runs AnimationFinishedEventHandler, e.g. the frozen board removing its
    /// buff when the board has broken.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/AnimatorDelegateComponent")]
    public class AnimatorDelegateComponent : MonoBehaviour
    {
        public Action AnimationFinishedEventHandler;

        /// <summary>
        /// Animation event target.
        /// </summary>
        public void OnAnimationFinished()
        {
            if (null != AnimationFinishedEventHandler)
            {
                AnimationFinishedEventHandler();
            }
        }
    }
}
