using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Task of Pop Out Page
    /// This task will inform target UIPage to close page and wait to done then pop the page and play animation
    /// </summary>
    public class PopPageTask : UIPageTask
    {
        public PopPageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {
        }

        /// <summary>
        /// Ends the top page and waits for it. Then it either drops queued tasks or plays the out
        /// animation, pops, and plays the in animation. IsDone is set on every path, even with no
        /// page system or no last page.
        /// </summary>
        public override IEnumerator Update()
        {
            // Get target page
            if (TargetPageSystem != null && TargetPageSystem.LastPage != null)
            {
                UIPage page = TargetPageSystem.LastPage.GetComponent<UIPage>();
                if (page != null)
                {
                    // Inform last page to end
                    page.PageEnd();

                    // wait until page end process done
                    while (!page.EndProcessDone)
                    {
                        yield return null;
                    }
                }

                // if total process is not done, clear all task in queue
                if (TargetPageSystem.StuckPage && page != null && !page.EndProcessResult)
                {
                    TargetPageSystem.ClearNotProcessingTasks();
                }
                else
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
                        while (animState.normalizedTime < 1.0f)
                        {
                            yield return null;
                            animState = TargetPageSystem.RootAnimator.GetCurrentAnimatorStateInfo(0);
                        }
                        TargetPageSystem.RootAnimator.enabled = false;
                    }

                    // Pop the target object
                    TargetPageSystem.PopPageObject();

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
            }
            IsDone = true;
        }
    }
}
