/*
 * Coroutine that loads a page prefab from Resources and plays the root animator's out clip. It
 * then instantiates the prefab, hands it to the page system and plays the in clip. Each clip plays
 * only when its hash is nonzero, PlayPageAnimation is on, ImmediatePushing is off and RootAnimator
 * exists. The only exit is the final IsDone assignment, so the task finishes even with an empty
 * name, no page system or a failed load.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Task of Push In Page
    /// This task will find page and instantiate it and push it to page system
    /// </summary>
    public class PushPageTask : UIPageTask
    {
        public PushPageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {
        }

        public override IEnumerator Update()
        {
            // Find Page
            if (!string.IsNullOrEmpty(PageName) && TargetPageSystem != null)
            {
                // Page names resolve under a fixed folder, e.g. PageName "Shop" gives
                // "Prefabs/UI/UIPages/Shop".
                string resPath = string.Format("{0}{1}", "Prefabs/UI/UIPages/", PageName);
                UnityEngine.Object targetObj = null;
                // The async path yields one frame at a time until the request completes. It needs
                // LoadPageAsync, a Pro license and no immediate push; otherwise Resources.Load
                // completes within this frame.
                if (TargetPageSystem.LoadPageAsync && Application.HasProLicense() && !TargetPageSystem.ImmediatePushing)
                {
                    ResourceRequest request = Resources.LoadAsync(resPath);
                    while (request != null && !request.isDone)
                    {
                        yield return null;
                    }
                    targetObj = request.asset;
                }
                else
                {
                    targetObj = Resources.Load(resPath);
                }

                if (targetObj != null)
                {
                    // Play pop out animation
                    if (PageOutAnimationHash != 0 && TargetPageSystem.PlayPageAnimation && !TargetPageSystem.ImmediatePushing && TargetPageSystem.RootAnimator != null)
                    {
                        TargetPageSystem.RootAnimator.enabled = true;
                        TargetPageSystem.RootAnimator.Play(PageOutAnimationHash, 0, 0);

                        // Wait for one frame
                        yield return null;

                        // Check clip is done or not
                        AnimatorStateInfo animState = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        // normalizedTime reaches 1.0 after one full pass of the state. The
                        // one-frame wait before the first read lets the Play call take effect, so
                        // the state being polled is the clip just started.
                        while (animState.normalizedTime < 1.0f)
                        {
                            yield return null;
                            animState = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        }
                        // Disabling the animator once the clip ends stops it from evaluating the
                        // root canvas until the next animated step re-enables it.
                        TargetPageSystem.RootAnimator.enabled = false;
                    }

                    // Instantiate Page Object
                    GameObject page = Object.Instantiate(targetObj) as GameObject;

                    // Push Page Object
                    TargetPageSystem.PushPageObject(this, page);

                    // Play pop in animation
                    if (PageInAnimationHash != 0 && TargetPageSystem.PlayPageAnimation && !TargetPageSystem.ImmediatePushing && TargetPageSystem.RootAnimator != null)
                    {
                        TargetPageSystem.RootAnimator.enabled = true;
                        TargetPageSystem.RootAnimator.Play(PageInAnimationHash, 0, 0);

                        // Wait for one frame
                        yield return null;

                        // Check clip is done or not
                        AnimatorStateInfo animState = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        while (animState.normalizedTime < 1.0f)
                        {
                            yield return null;
                            animState = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        }
                        TargetPageSystem.RootAnimator.enabled = false;
                    }
                }
                else
                {
                    // When the load fails, nothing is instantiated or pushed and neither clip
                    // plays.
                    Debug.LogWarning(string.Format("Object ({0}) is not found", PageName));
                }
            }
            IsDone = true;
        }
    }
}
