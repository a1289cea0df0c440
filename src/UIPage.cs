using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base page. Its navigation calls forward to the UIPageSystem it sits under and do nothing
    /// when none is found.
    /// </summary>
    public class UIPage : MonoBehaviour
    {
        public UIPageSystem m_PageSystem;

        public GameObject[] TutorialStartPoints;

        public string PageName
        {
            get;
            set;
        }

        public string PageID
        {
            // The ID is the GameObject name, so renaming the instance changes the ID.
            get { return name; }
        }

        public UIPageSystem PageSystem
        {
            get
            {
                // A value set in the inspector is used as is; otherwise the nearest parent system
                // is looked up. The lookup runs again while none is found or after it is
                // destroyed.
                if (m_PageSystem == null)
                {
                    m_PageSystem = transform.GetComponentInParent<UIPageSystem>();
                }
                return m_PageSystem;
            }
            set
            {
                m_PageSystem = value;
            }
        }

        public bool EndProcessDone
        {
            get;
            protected set;
        }

        public bool EndProcessResult
        {
            get;
            protected set;
        }

        public bool IsInitialized
        {
            get;
            protected set;
        }

        //cache
        private Canvas m_RootCanvas;

        public Canvas RootCanvas
        {
            get
            {
                if (m_RootCanvas == null)
                {
                    // Includes this object and its parents; the loop keeps the last root canvas it
                    // meets.
                    Canvas[] canvases = GetComponentsInParent<Canvas>();
                    foreach (Canvas c in canvases)
                    {
                        if (c.isRootCanvas)
                        {
                            m_RootCanvas = c;
                        }
                    }
                }
                // Stays null when no root canvas is found, and the search repeats on each access.
                return m_RootCanvas;
            }
        }

        public Animator RootAnimator
        {
            get
            {
                // Not cached; GetComponent runs on every access.
                return RootCanvas != null ? RootCanvas.GetComponent<Animator>() : null;
            }
        }

        public Animator Animator
        {
            get
            {
                return GetComponent<Animator>();
            }
        }

        void Start()
        {
            // A page already set up through the base InitPageContent is registered. This path
            // covers only pages that were not, and they get null content.
            if (!UIPageManager.Instance.IsPageRegistered(this))
            {
                InitPageContent(null);
                // InitPageContent registers too, so this call has an effect only when an override
                // skips the base.
                UIPageManager.Instance.RegisterPage(this);
            }

            if(TutorialStartPoints != null)
            {
                foreach(GameObject go in TutorialStartPoints)
                {
                    UIPageManager.Instance.RegistarTutorial(go);
                }
            }
        }

        // Initialize All Content in page
        // This function can be used to initialize controls and add some callbacks
        public virtual void InitPageContent(ArrayList pageContent)
        {
            // Overrides should call the base so that IsInitialized is set and the page is
            // registered.
            IsInitialized = true;
            if ( !UIPageManager.Instance.IsPageRegistered(this) )
            {
                UIPageManager.Instance.RegisterPage(this);
            }
        }

        // Handling Page Animation when entering page
        protected virtual IEnumerator PlayStartAnimation()
        {
            if (Animator != null)
            {
            }
            yield return null;
        }

        // Handling Page Animation when leaving page
        protected virtual IEnumerator PlayEndAnimation()
        {
            if (Animator != null)
            {

            }
            yield return null;
        }

        /// <summary>
        /// This function will be called before the page pop out
        /// EndProcessDone and EndProcessResult needed to be set to true if this function is done.
        /// You could use these flags to determine the action which you would like to take.
        /// </summary>
        public virtual void PageEnd()
        {
            // The page tasks wait on EndProcessDone. An override that delays ending must set it at
            // some point. Leaving EndProcessResult false blocks the pop when StuckPage is on.
            EndProcessDone = true;
            EndProcessResult = true;
        }

        /// <summary>
        /// This function will be called when the last page is popped
        /// </summary>
        public virtual void ReActivePage()
        {
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// This page will be hidden when target is pushed
        /// </summary>
        /// <param name="PageID">New Page ID</param>
        public virtual void PushPage(string PageID)
        {
            if (PageSystem != null)
            {
                // false hides the current page; the PushPageDontHideLastPage overloads pass true.
                PageSystem.PushPage(PageID, false);
            }
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// </summary>
        /// <param name="PageName">New Page name(You can find this page in Resource Folder)</param>
        /// <param name="PageID">New Page ID</param>
        public void PushPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, false);
            }
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// This page will be hidden when target is pushed
        /// </summary>
        /// <param name="PageName">New Page name(You can find this page in Resource Folder)</param>
        /// <param name="PageID">New Page ID</param>
        /// <param name="Content">Send content to the page for init</param>
        public virtual void PushPage(string PageName, string PageID, ArrayList Content)
        {
            if (PageSystem != null)
            {
                // Only the overloads that take Content pass fade-in and fade-out root animator
                // states.
                PageSystem.PushPage(PageName, PageID, false, Content, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// This page will not be hidden
        /// </summary>
        /// <param name="PageID">New Page ID</param>
        public void PushPageDontHideLastPage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageID, true);
            }
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// This page will not be hidden
        /// </summary>
        /// <param name="PageName">New Page name(You can find this page in Resource Folder)</param>
        /// <param name="PageID">New Page ID</param>
        public void PushPageDontHideLastPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, true);
            }
        }

        /// <summary>
        /// Push new page to same page system of this UI page.
        /// This page will not be hidden
        /// </summary>
        /// <param name="PageName">New Page name(You can find this page in Resource Folder)</param>
        /// <param name="PageID">New Page ID</param>
        /// <param name="Content">Send content to the page for init</param>
        public virtual void PushPageDontHideLastPage(string PageName, string PageID, ArrayList Content)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, true, Content, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        /// <summary>
        /// Push a list of page in to system.
        /// This page will be hidden when target is pushed
        /// </summary>
        /// <param name="pageNames">New Page names(You can find this page in Resource Folder)</param>
        /// <param name="pageIDs">New Page IDs</param>
        /// <param name="pageContents">Content will be used</param>
        public virtual void PushMultiPages(string[] pageNames, string[] pageIDs, ArrayList[] pageContents)
        {
            if (PageSystem != null)
            {
                // The three arrays are passed unchecked; matching lengths are left to the page
                // system.
                PageSystem.PushMultiPages(pageNames, pageIDs, false, pageContents);
            }
        }

        /// <summary>
        /// Push a list of page in to system.
        /// This page will not be hidden
        /// </summary>
        /// <param name="pageNames">New Page names(You can find this page in Resource Folder)</param>
        /// <param name="pageIDs">New Page IDs</param>
        /// <param name="pageContents">Content will be used</param>
        public virtual void PushMultiPagesDontHideLastPage(string[] pageNames, string[] pageIDs, ArrayList[] pageContents)
        {
            if (PageSystem != null)
            {
                PageSystem.PushMultiPages(pageNames, pageIDs, true, pageContents);
            }
        }

        /// <summary>
        /// Pop Last Page of this page system
        /// </summary>
        public virtual void PopLastPage()
        {
            if (PageSystem != null)
            {
                // Unlike OnBackKeyClicked, this passes the fade states for the pop.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        /// <summary>
        /// Switch the page to other page
        /// This will pop out all old pages and show a new one
        /// </summary>
        /// <param name="PageID">Page should be switched to</param>
        public virtual void SwitchPage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage(PageID);
            }
        }

        /// <summary>
        /// Switch the page to other page
        /// This will pop out all old pages and show a new one
        /// </summary>
        /// <param name="PageName">Page name should be switched to</param>
        /// <param name="PageID">Page should be switched to</param>
        public virtual void SwitchPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage(PageName, PageID);
            }
        }

        /// <summary>
        /// Replace Current Page to new Page
        /// This function will pop out current page and find target page in system after current page is popped.
        /// Then It will show the new page
        /// </summary>
        /// <param name="PageID">Page ID needs to be replaced</param>
        public virtual void ReplacePage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.ReplacePage(PageID);
            }
        }

        /// <summary>
        /// Replace Current Page to new Page
        /// This function will pop out current page and find target page in system after current page is popped.
        /// Then It will show the new page
        /// </summary>
        /// <param name="PageName">Page name needs to be replaced</param>
        /// <param name="PageID">Page ID needs to be replaced</param>
        public virtual void ReplacePage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.ReplacePage(PageName, PageID);
            }
        }

        /// <summary>
        /// Clear All Pages in this page system
        /// </summary>
        public virtual void ClearPages()
        {
            if (PageSystem != null)
            {
                PageSystem.ClearPages(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        /// <summary>
        /// For reentrant to the same page
        /// </summary>
        public void ResetEndProcessFlags()
        {
            // The flags stay set after an end. A reused page must clear them, or the next wait
            // ends at once with the old result.
            EndProcessDone = false;
            EndProcessResult = false;
        }

        /// <summary>
        /// This function will be called when back key clicked
        /// </summary>
        public virtual void OnBackKeyClicked()
        {
            if (PageSystem != null)
            {
                // The back key pops without fade states, unlike PopLastPage.
                PageSystem.PopPage();
            }
        }
    }
}
