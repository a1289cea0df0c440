using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Task of Replace Page
    /// This task will call last UIPage to end and wait for it done and then pop out it.
    /// Then, find the target UI page to instantiate to replace last page.
    /// </summary>
    public class ReplacePageTask : UIPageTask
    {
        public ReplacePageTask(string pageName, string pageID, UIPageSystem targetSystem)
            : base(pageName, pageID, targetSystem)
        {
        }

        /// <summary>
        /// Unlike PopPageTask, this asks every UIPage under the page system to end, not just the
        /// last one. Then it pops one page and pushes the named page.
        /// </summary>
        public override IEnumerator Update()
        {
            if (TargetPageSystem != null)
            {
                // Get target page
                bool EndProcess = true;
                // Pages are ended one at a time in child order; each must finish before the next
                // is asked.
                for (int nIndex = 0; nIndex < TargetPageSystem.transform.childCount; nIndex++)
                {
                    Transform t = TargetPageSystem.transform.GetChild(nIndex);
                    UIPage page = t.GetComponent<UIPage>();
                    if (page != null)
                    {
                        // Inform last page to end
                        page.PageEnd();

                        // wait until page end process done
                        while (!page.EndProcessDone)
                        {
                            yield return null;
                        }

                        // A single page reporting false makes EndProcess false; with no UIPage
                        // children it stays true.
                        EndProcess &= page.EndProcessResult;
                    }
                }

                // if total process is not done, clear all task in queue
                if (TargetPageSystem.StuckPage && !EndProcess)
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

                    // Pop Last Page Object
                    TargetPageSystem.PopPageObject();

                    // Find next Page
                    if (!string.IsNullOrEmpty(PageName))
                    {
                        string resPath = string.Format("{0}{1}", "Prefabs/UI/UIPages/", PageName);
                        UnityEngine.Object targetObj = null;
                        // Same loading rule as PushPageTask: async only when allowed, licensed and
                        // not immediate.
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
                            // Instantiate Page Object
                            GameObject page = Object.Instantiate(targetObj) as GameObject;

                            // Push Page Object
                            TargetPageSystem.PushPageObject(this, page);
                        }
                        else
                        {
                            // A missing prefab leaves the system one page shorter; the in
                            // animation still runs.
                            Debug.LogWarning(string.Format("Object ({0}) is not found", PageName));
                        }
                    }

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
