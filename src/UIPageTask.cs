/*
 * Base for one queued page operation, carrying the target name, ID, content and animation hashes
 * used by UIPageSystem. UIPageSystem.Update calls Start once, which marks the task as processing
 * and runs the subclass's Update coroutine on the target system. Only a subclass can set IsDone,
 * and the task stays at the head of the queue until it does.
 */
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public abstract class UIPageTask
    {
        public ArrayList Content;

        public int PageOutAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT;
        public int PageInAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN;
        public bool DontHideLastPage;
        /// <summary>
        /// When true, UIPageSystem.PushPageObject zeroes the pushed page's anchored position.
        /// </summary>
        public bool ResetPosition = true;

        public abstract IEnumerator Update();

        #region Class Properties/-------------------------------------------------

        public string PageName
        {
            get;
            private set;
        }

        public string PageID
        {
            get;
            private set;
        }

        public UIPageSystem TargetPageSystem
        {
            get;
            private set;
        }

        public bool IsDone
        {
            get;
            protected set;
        }

        public bool IsProcessing
        {
            get;
            protected set;
        }

        #endregion /-------------------------------------------------------------

        /// <summary>
        /// Leaves PageName and PageID null.
        /// </summary>
        public UIPageTask(UIPageSystem targetSystem)
        {
            TargetPageSystem = targetSystem;
        }

        public UIPageTask(string pageName, string pageID, UIPageSystem targetSystem)
        {
            PageName = pageName;
            PageID = pageID;
            TargetPageSystem = targetSystem;
        }

        public virtual void Start()
        {
            IsProcessing = true;

            if (TargetPageSystem != null)
            {
                // StartCoroutine runs the enumerator up to its first yield before returning, so a
                // task can already be done when Update checks it.
                TargetPageSystem.StartCoroutine(Update());
            }

        }

    }
}
