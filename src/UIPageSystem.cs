/*
 * Keeps a stack of UI page objects parented under this transform and changes it only through a
 * first-in-first-out queue of UIPageTask objects. The public Push, Switch, Replace, Pop and Clear
 * requests just enqueue a task. They return false when refused: while any task is still queued
 * (unless EnableQueuedTask is set), or, for the named requests, when the requested ID matches the
 * current page. Update starts the head task, which runs as a coroutine on this component, and
 * removes it once it reports done. PushPageObject, PopPageObject and PopAllPageObject change the
 * children, m_stackPages, LastPage and UIPageManager registration together.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class UIPageSystem : MonoBehaviour
    {

        #region Class Variables/--------------------------------------------------

        /// <summary>
        /// When true, the request methods enqueue even while earlier tasks are still queued;
        /// PushMultiPages sets it for its batch and then resets it to false, overwriting any value
        /// other code had set.
        /// </summary>
        public bool EnableQueuedTask = false;

        public bool StuckPage;

        /// <summary>
        /// UIPage components in push order; enumerating a Stack yields the most recent first, which
        /// GetPage and DumpPageStack depend on.
        /// </summary>
        private Stack<UIPage> m_stackPages = new Stack<UIPage>();
        /// <summary>
        /// The head task stays in the queue while it runs and is dequeued only after it reports
        /// IsDone, so IsIdle stays false for the whole operation.
        /// </summary>
        private Queue<UIPageTask> m_qPageTasks = new Queue<UIPageTask>();
        public bool PlayPageAnimation;
        public bool LoadPageAsync = true;
        /// <summary>
        /// Prefab instantiated and pushed synchronously in Awake, bypassing the task queue; when
        /// null no default page is created.
        /// </summary>
        public UIPage DefaultPage;
        private Canvas m_RootCanvas;

        #endregion /-------------------------------------------------------------


        #region Class Properties/-------------------------------------------------

        // 唯一ID
        public string ID
        {
            get
            {
                return this.gameObject.name;
            }
        }

        // 立即推Page操作
        public bool ImmediatePushing
        {
            // Set by PushMultiPages and cleared only by Update once the queue is empty; while
            // true, Update keeps draining the queue within a single frame.
            get;
            private set;
        }

        // 執行完任務後閒置
        public bool IsIdle
        {
            get
            {
                return m_qPageTasks.Count == 0;
            }
        }

        // 最近Page
        public GameObject LastPage
        {
            get;
            private set;
        }

        // Root Canvas
        public Canvas RootCanvas
        {
            get
            {
                // The search runs again on every access until a root canvas is found;
                // GetComponentsInParent includes this object, and the loop keeps the last root
                // match it sees.
                if (m_RootCanvas == null)
                {
                    Canvas[] _cs = GetComponentsInParent<Canvas>();
                    foreach (var _c in _cs)
                    {
                        if (_c.isRootCanvas)
                        {
                            m_RootCanvas = _c;
                        }
                    }
                }
                return m_RootCanvas;
            }
        }

        // Root Canvas Animator
        public Animator RootAnimator
        {
            // Looked up on each access, not cached; null when there is no root canvas or it has no
            // Animator.
            get { return RootCanvas != null ? RootCanvas.GetComponent<Animator>() : null; }
        }
        #endregion /-------------------------------------------------------------


        #region Unity Functions/--------------------------------------------------

        protected void Awake()
        {
            // Registration comes before the default page is pushed, so the manager already has
            // this system when PushPageObject registers that page.
            UIPageManager.Instance.RegisterPageSystem(this);
            this.SetDefaultPage(DefaultPage);
        }

        protected void Update()
        {
            // Without ImmediatePushing this body runs once per frame: start the head task if it
            // has not started, then drop it if it is done, so a coroutine task usually spans
            // several frames. With ImmediatePushing the loop repeats in the same frame and leaves
            // only after the queue has emptied.
            do
            {
                if (m_qPageTasks.Count > 0)
                {
                    UIPageTask pageTask = m_qPageTasks.Peek();

                    if (!pageTask.IsProcessing)
                    {
                        // 開始做這個動作
                        pageTask.Start();
                    }

                    // Checked right after Start, so a task whose coroutine finishes before its
                    // first yield is removed in the same pass.
                    if (pageTask.IsDone)
                    {
                        m_qPageTasks.Dequeue();
                    }
                }
                else
                {
                    this.ImmediatePushing = false;
                }
            }
            while (this.ImmediatePushing);
        }

        #endregion /-------------------------------------------------------------


        /// <summary>
        /// 設定主page
        /// </summary>
        /// <param name="page"></param>
        public void SetDefaultPage(UIPage page)
        {
            if (page != null)
            {
                // The prefab's name serves as both page name and page ID, and the copy is created
                // here rather than by a task.
                PushPageTask newTask = new PushPageTask(page.name, page.name, this);

                // 推page到stack
                PushPageObject(newTask, UnityEngine.Object.Instantiate(page.gameObject));
            }
        }

        /// <summary>
        /// 取得Root(最底層)的UIPage
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetPage<T>() where T : UIPage
        {
            T ret_T = null;

            // Stack enumeration goes from the most recently pushed page downward, so the result is
            // the topmost page assignable to T, or null if there is none.
            foreach (var page in m_stackPages)
            {
                ret_T = page as T;
                if (ret_T != null) break;
            }

            return ret_T;
        }

        /// <summary>
        /// 清除等待任務
        /// </summary>
        public void ClearNotProcessingTasks()
        {
            if (m_qPageTasks.Count > 0)
            {
                // Example: a queue of [X running, Y, Z] becomes [X]; if X had not started or was
                // already done, the queue ends up empty.
                UIPageTask currTask = m_qPageTasks.Dequeue();
                m_qPageTasks.Clear();

                if (currTask.IsProcessing && !currTask.IsDone)
                {
                    m_qPageTasks.Enqueue(currTask);
                }
            }
        }


        public bool PushPage(string pageName, bool dontHideLastPage)
        {
            // The page name doubles as the ID, and the default page fade hashes are used.
            return PushPage(pageName, pageName, dontHideLastPage, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool PushPage(string pageName, string pageID, bool dontHideLastPage = false)
        {
            return PushPage(pageName, pageID, dontHideLastPage, null);
        }

        public bool PushPage(string pageName, string pageID, bool dontHideLastPage, int pageInAnimationHash, int pageOutAnimationHash)
        {
            return PushPage(pageName, pageID, dontHideLastPage, null, pageInAnimationHash, pageOutAnimationHash);
        }

        public bool PushPage(string pageName, string pageID, bool dontHideLastPage, ArrayList pageContent)
        {
            return PushPage(pageName, pageID, dontHideLastPage, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool PushPage(string pageName, string pageID, bool dontHideLastPage, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            bool task = false;
            // Compared against the page currently shown, not against tasks still in the queue, so
            // two queued pushes of the same ID in a batch are both accepted.
            if (CheckLastPageIsSame(pageID))
            {
                // the same page
                return task;
            }
            // Outside a batch only one task can be pending: a second request while the first is
            // queued or running returns false and is dropped.
            if (EnableQueuedTask || IsIdle == true)
            {
                // 建立Task

                PushPageTask newTask = new PushPageTask(pageName, pageID, this);
                // When true, PushPageObject leaves the previous page active beneath the new one.
                newTask.DontHideLastPage = dontHideLastPage;
                newTask.Content = pageContent;

                newTask.PageInAnimationHash = pageInAnimationHash;
                newTask.PageOutAnimationHash = pageOutAnimationHash;

                m_qPageTasks.Enqueue(newTask);

                task = true;
            }

            return task;
        }

        public bool PushMultiPages(string[] pageNames, string[] pageIDs, bool dontHideLastPage, ArrayList[] pageContents)
        {
            bool success = true;

            // Both flags let each PushPage below enqueue even though earlier tasks of the batch
            // are still queued, and make Update run the whole batch in one frame. The pushes pass
            // 0 for both animation hashes instead of the fade states.
            this.ImmediatePushing = true;
            this.EnableQueuedTask = true;
            // If the three arrays differ in length, nothing is queued and the result stays true;
            // ImmediatePushing is then cleared by the next Update that finds the queue empty.
            if ((pageNames.Length == pageIDs.Length) && (pageNames.Length == pageContents.Length))
            {
                for (int i = 0; i < pageNames.Length; ++i)
                {

                    // 建立Task
                    success &= this.PushPage(pageNames[i], pageIDs[i], dontHideLastPage, pageContents[i], 0, 0);

                    // Once a push is refused, success stays false through the &=, and queued tasks
                    // that have not started are dropped. Example: pushing [A, B] while B is
                    // current queues A, refuses B, then clears A.
                    if (success == false)
                    {
                        this.ClearNotProcessingTasks();
                        break;
                    }
                }
            }
            this.EnableQueuedTask = false;

            return success;
        }

        public bool SwitchPage(string pageName)
        {
            return SwitchPage(pageName, pageName, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool SwitchPage(string pageName, string pageID)
        {
            return SwitchPage(pageName, pageID, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool SwitchPage(string pageName, string pageID, int pageInAnimationHash, int pageOutAnimationHash)
        {
            return SwitchPage(pageName, pageID, null, pageInAnimationHash, pageOutAnimationHash);
        }

        public bool SwitchPage(string pageName, string pageID, ArrayList pageContent)
        {
            return SwitchPage(pageName, pageID, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
        public bool SwitchPage(string pageName, string pageID, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            bool task = false;
            if (CheckLastPageIsSame(pageID))
            {
                // the same page
                return task;
            }
            if (EnableQueuedTask || IsIdle == true)
            {
                // Same acceptance rules as PushPage; how switching changes the stack is left to
                // SwitchPageTask when it runs.
                SwitchPageTask newTask = new SwitchPageTask(pageName, pageID, this);
                newTask.Content = pageContent;

                newTask.PageInAnimationHash = pageInAnimationHash;
                newTask.PageOutAnimationHash = pageOutAnimationHash;

                m_qPageTasks.Enqueue(newTask);
                task = true;
            }
            return task;
        }

        public bool ReplacePage(string pageName)
        {
            return ReplacePage(pageName, pageName, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool ReplacePage(string pageName, string pageID)
        {
            return ReplacePage(pageName, pageID, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool ReplacePage(string pageName, string pageID, int pageInAnimationHash, int pageOutAnimationHash)
        {
            return ReplacePage(pageName, pageID, null, pageInAnimationHash, pageOutAnimationHash);
        }

        public bool ReplacePage(string pageName, string pageID, ArrayList pageContent)
        {
            return ReplacePage(pageName, pageID, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool ReplacePage(string pageName, string pageID, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            bool task = false;
            if (CheckLastPageIsSame(pageID))
            {
                // the same page
                return task;
            }
            if (EnableQueuedTask || IsIdle == true)
            {
                // Same acceptance rules as PushPage; the stack change is carried out by
                // ReplacePageTask when it runs.
                ReplacePageTask newTask = new ReplacePageTask(pageName, pageID, this);
                newTask.Content = pageContent;

                newTask.PageInAnimationHash = pageInAnimationHash;
                newTask.PageOutAnimationHash = pageOutAnimationHash;

                m_qPageTasks.Enqueue(newTask);
                task = true;
            }
            return task;
        }

        public bool PopPage()
        {
            return PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool PopPage(int pageInAnimationHash, int pageOutAnimationHash)
        {
            bool task = false;
            // No same-page check is made here, and the task carries an empty name and ID.
            if (EnableQueuedTask || IsIdle == true)
            {
                PopPageTask newTask = new PopPageTask(string.Empty, string.Empty, this);
                m_qPageTasks.Enqueue(newTask);

                newTask.PageInAnimationHash = pageInAnimationHash;
                newTask.PageOutAnimationHash = pageOutAnimationHash;

                task = true;
            }
            return task;
        }

        public bool ClearPages()
        {
            return ClearPages(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }

        public bool ClearPages(int pageInAnimationHash, int pageOutAnimationHash)
        {
            bool task = false;
            if (EnableQueuedTask || IsIdle == true)
            {
                // Clearing goes through the same task type as SwitchPage, with an empty name and
                // ID; like PopPage, it skips the same-page check.
                SwitchPageTask newTask = new SwitchPageTask(string.Empty, string.Empty, this);
                m_qPageTasks.Enqueue(newTask);

                newTask.PageInAnimationHash = pageInAnimationHash;
                newTask.PageOutAnimationHash = pageOutAnimationHash;

                task = true;
            }
            return task;
        }

        #region Page Stack Operations

        public void PushPageObject(UIPageTask task, GameObject obj)
        {
            if (obj != null)
            {
                // The previous page is deactivated before the new one is attached, unless the task
                // asks to keep it visible.
                if (LastPage != null && task.DontHideLastPage == false)
                {
                    // 關閉前一個page
                    LastPage.SetActive(false);
                }

                // 開起新的Page，並放到pageSystem下
                if (PushPageObject(obj, task.ResetPosition))
                {
                    // An object without a UIPage is still parented and becomes LastPage, but it is
                    // not put on m_stackPages, initialised or registered, so the stack can hold
                    // fewer entries than there are children.
                    UIPage _uiPage = obj.GetComponent<UIPage>();
                    if (_uiPage != null)
                    {
                        _uiPage.PageName = task.PageName;
                        _uiPage.gameObject.name = task.PageID;
                        _uiPage.PageSystem = task.TargetPageSystem;
                        _uiPage.tag = "UIPage";

                        // Pushed before InitPageContent, so the page is already on the stack when
                        // its content is set.
                        m_stackPages.Push(_uiPage);
                        _uiPage.InitPageContent(task.Content);

                        UIPageManager.Instance.RegisterPage(_uiPage);
                    }
                    else
                    {
                        Debug.LogWarning(String.Format("Adding a Page ({0}) does not have UIPage Component.", task.PageName));
                    }
                }
                //Pushpageobj failed but object need to be displayed
                else if (LastPage != null)
                {
                    LastPage.SetActive(true);
                }
            }
        }

        // 在pageSystem最下層添加子物件，return true表示OK，否則無法
        public virtual bool PushPageObject(GameObject obj, bool resetPos)
        {
            bool result = false;
            if (obj != null)
            {
                obj.SetActive(true);
                // SetParent appends the object as the last child, which PopPageObject relies on to
                // find the top page; passing false keeps the prefab's local layout instead of its
                // world position.
                obj.transform.SetParent(this.transform, false);

                this.LastPage = obj;

                RectTransform rt = obj.transform as RectTransform;
                if (rt != null)
                {
                    // Zeroing the anchored position places the page at its anchors; the scale is
                    // reset to one in every case.
                    if (resetPos)
                    {
                        rt.anchoredPosition3D = Vector3.zero;
                    }
                    rt.localScale = Vector3.one;
                }
                result = true;
            }

            return result;
        }

        // 移除最後一個子物件
        public virtual bool PopPageObject()
        {
            bool result = false;

            if (LastPage != null)
            {
                // LastPage is treated as the top of m_stackPages, and it is removed together with
                // the last child.
                UIPageManager.Instance.UnRegisterPage(LastPage.GetComponent<UIPage>());
                if (m_stackPages.Count > 0) m_stackPages.Pop();

                if (transform.childCount > 0)
                {
                    // Clear child
                    Transform child = transform.GetChild(transform.childCount - 1);
                    // Destroy is deferred to the end of the frame, so the child is still counted
                    // below and index childCount - 2 is the page beneath it. Example: with
                    // children [A, B, C], C is destroyed, and B becomes LastPage and is
                    // reactivated.
                    UnityEngine.Object.Destroy(child.gameObject);

                    if (transform.childCount > 1)
                    {
                        // show the last one
                        child = transform.GetChild(transform.childCount - 2);
                        LastPage = child.gameObject;
                        LastPage.SetActive(true);

                        UIPage _page = LastPage.GetComponent<UIPage>();
                        if (_page != null)
                        {
                            _page.ReActivePage();
                        }
                    }
                }
            }

            return result;
        }

        public virtual bool PopAllPageObject()
        {
            m_stackPages.Clear();
            this.LastPage = null;

            // Deferred Destroy keeps childCount and the indices stable during this loop, so every
            // child is visited; a child without a UIPage passes null to UnRegisterPage.
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Clear child
                Transform child = transform.GetChild(i);
                UIPageManager.Instance.UnRegisterPage(child.GetComponent<UIPage>());
                UnityEngine.Object.Destroy(child.gameObject);
            }

            return true;
        }

        public List<KeyValuePair<string, string>> DumpPageStack()
        {
            List<KeyValuePair<string, string>> ret_Datas = new List<KeyValuePair<string, string>>();
            // Pairs of (PageName, PageID), with the top of the stack first.
            foreach (var item in m_stackPages)
            {
                ret_Datas.Add(new KeyValuePair<string, string>(item.PageName, item.PageID));
            }

            return ret_Datas;
        }

        #endregion /-------------------------------------------------------------

        private bool CheckLastPageIsSame(string pageID)
        {
            bool result = false;

            // Only the currently shown page is compared; a LastPage without a UIPage never
            // matches.
            if (LastPage != null)
            {
                var lastUIPage = LastPage.GetComponent<UIPage>();
                if (lastUIPage != null && lastUIPage.PageID == pageID)
                {
                    Debug.LogWarning("Push Same Page: " + pageID);
                    result = true;
                }
            }

            return result;
        }
    }
}
