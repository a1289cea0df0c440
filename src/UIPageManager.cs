/*
 * Keeps one shared registry of UI pages, page systems and button IDs, and drives a queue of
 * tutorial prefabs on top of it. Pages register themselves with their child button IDs, and
 * lookups, bulk enable/disable and focus operations walk those registries. Tutorials are queued by
 * RegistarTutorial, started one at a time from Update, and ended by SetTutorialIsDone or
 * SetTutorialIsNotDone. Finished tutorial names are kept in PlayerPrefs and loaded by Init, which
 * must run before any tutorial is registered. A child "Mask" object is placed over the single
 * focused control during tutorial steps.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class UIPageManager : MonoBehaviour
    {
        public const string PAGE_TAG = "UIPage";

        public const string UI_PAGE_FOLDER_PATH = "Prefabs/UI/UIPages/";
        public const string UI_SPRITE_FOLDER_PATH = "";

        #region Singleton
        private static UIPageManager m_Instance = null;
        /// <summary>
        /// Looks for an existing manager in the scene first and only creates a new GameObject if
        /// none is found, calling Init in either case. The cached reference is cleared in
        /// OnDestroy, so the next access searches or creates again.
        /// </summary>
        public static UIPageManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameObject.FindObjectOfType<UIPageManager>();
                    if (m_Instance != null)
                        m_Instance.Init();
                }
                if (m_Instance == null)
                {
                    var me = new GameObject("UIPageManager");
                    m_Instance = me.AddComponent<UIPageManager>();
                    if (m_Instance != null)
                        m_Instance.Init();
                }
                return m_Instance;
            }
        }
        #endregion

        /// <summary>
        /// Init resets this to -1; nothing else in this class reads or writes it.
        /// </summary>
        public int CurrentTouchID 
        {
            get; 
            set; 
        }
        public UIPage[] StoredPages
        {
            // ToArray returns a new array, so callers can iterate it while pages register or
            // unregister without changing the registry.
            get { return m_regPages.ToArray(); }
        }
        public Dictionary<string,UIPageSystem>.ValueCollection StoredPagesSystem
        {
            // Unlike StoredPages, this is a live view of the dictionary values, and enumerating it
            // while a page system registers throws.
            get { return m_regPageSystem.Values; }
        }
        public bool IsRunningTutorial 
        {
            // A tutorial counts as running from the frame Update instantiates it until
            // SetTutorialIsDone or SetTutorialIsNotDone clears the reference.
            get { return m_RunningTutorial != null; }
        }

        List<UIPage> m_regPages = new List<UIPage>();
        List<UIButtonID> m_regButtonIDs = new List<UIButtonID>();
        Dictionary<string, UIPageSystem> m_regPageSystem = new Dictionary<string,UIPageSystem>();
        /// <summary>
        /// Names of finished tutorials; null until Init loads it from PlayerPrefs, so
        /// RegistarTutorial and SaveTutorialIsDone depend on Init having run.
        /// </summary>
        List<string> m_FinishedTutorials;
        GameObject m_RunningTutorial;

        public readonly string TUTORIAL_DATA_KEY = "tutorial_data_key";

        /// <summary>
        /// Holds tutorial prefabs, not instances; each is instantiated only when it leaves the
        /// queue.
        /// </summary>
        Queue<GameObject> m_TutorialObjects = new Queue<GameObject>();

        /// <summary>
        /// Can be assigned in the inspector, in which case the Mask getter skips its child lookup.
        /// </summary>
        public CustomMask m_Mask;
        public CustomMask Mask
        {
            get
            {
                if (m_Mask == null)
                {
                    // Only a direct child named "Mask" is searched; if none exists the getter
                    // keeps returning null and callers skip all mask handling.
                    Transform trans = transform.FindChild("Mask");
                    if (trans != null)
                    {
                        m_Mask = trans.GetComponent<CustomMask>();
                        if (m_Mask != null)
                            m_Mask.AlwaysUpdate = true;
                    }
                }

                return m_Mask;
            }
        }

        void Update()
        {
            // Starts at most one queued tutorial per frame, and only when no relogin is pending,
            // no pop-up tasks are queued and no tutorial is already running.
            if (!GameRecoveryManager.Instance.ShouldRelogin && 
                UIPopUpPageTask.IsContainingTasks == false && m_TutorialObjects.Count > 0 && m_RunningTutorial == null)
            {
                GameObject tutorialObj = m_TutorialObjects.Dequeue();
                m_RunningTutorial = GameObject.Instantiate(tutorialObj) as GameObject;
                // Instantiate adds a "(Clone)" suffix; restoring the prefab name lets
                // RegistarTutorial and SaveTutorialIsDone match the running tutorial against
                // prefab and finished names.
                m_RunningTutorial.name = tutorialObj.name;
            }
        }

        void OnDestroy()
        {
            m_regPages.Clear();
            m_regPageSystem.Clear();
            m_Instance = null;
        }

        public void AutoCloseMask(HutongGames.PlayMaker.Fsm fsm)
        {
            // The string form of StartCoroutine is what lets StopCoroutine cancel a previous check
            // by name, so only the latest FSM is watched.
            StopCoroutine("CheckFsmAction");
            StartCoroutine("CheckFsmAction", fsm);
        }

        System.Collections.IEnumerator CheckFsmAction(HutongGames.PlayMaker.Fsm fsm)
        {
            if (fsm != null && Mask != null)
            {
                // Waits one frame so the FSM can enter its new state before its actions are
                // inspected.
                yield return null;

                Mask.gameObject.SetActive(false);

                if (fsm != null && fsm.ActiveState != null && fsm.ActiveState.Actions != null)
                {
                    foreach (HutongGames.PlayMaker.FsmStateAction action in fsm.ActiveState.Actions)
                    {
                        // The mask stays hidden unless the active state contains a UITutorialClick
                        // action; even then it is shown only while every page system is idle.
                        if (action is UITutorialClick == true)
                        {
                            Mask.gameObject.SetActive(IsAllPageSystemIdle());
                            break;
                        }
                    }
                }
            }
        }

        public void Init()
        {
            CurrentTouchID = -1;
            m_FinishedTutorials = UIUtility.LoadListFromPlayerPrefs(TUTORIAL_DATA_KEY);
        }

        public bool IsAllPageSystemIdle()
        {
            bool allSystemIdle = true;
            // With no page systems registered the loop never runs and the result is true.
            foreach (UIPageSystem pageSys in m_regPageSystem.Values)
            {
                allSystemIdle &= (pageSys.IsIdle);
            }
            return allSystemIdle;
        }

        public delegate void OnRegisteredPageDelegator(UIPage page);
        public event OnRegisteredPageDelegator OnRegisteredPageHandler;

        #region Page Register
        public void RegisterPage(UIPage page)
        {
            // A null or already registered page is ignored, so neither the event nor button
            // registration runs twice for the same page.
            if (page != null && m_regPages.Contains(page) == false)
            {
                m_regPages.Add(page);

                if (OnRegisteredPageHandler != null)
                    OnRegisteredPageHandler(page);

                // The true argument includes inactive children, so buttons on hidden parts of the
                // page are registered too.
                var ids = page.GetComponentsInChildren<UIButtonID>(true);
                foreach (var id in ids)
                {
                    RegisterUIButtonID(id);
                }
            }
        }

        public void UnRegisterPage(UIPage page)
        {
            if (page != null)
            {
                // Button IDs are removed before the page so every ID found under it leaves the
                // registry, including those on inactive children.
                var ids = page.GetComponentsInChildren<UIButtonID>(true);
                foreach (var id in ids)
                {
                    UnRegisterUIButtonID(id);
                }
                m_regPages.Remove(page);
            }
        }
        #endregion

        #region PageSystem Register
        public UIPageSystem RegisterPageSystem(string pageSystemName)
        {
            // FindObjectsOfType returns only active objects, so an inactive page system with the
            // right name is not found and null is returned.
            UIPageSystem[] sceanPageSystems = GameObject.FindObjectsOfType(typeof(UIPageSystem)) as UIPageSystem[];
            UIPageSystem pageSys = null;

            foreach (UIPageSystem sceanPageSystem in sceanPageSystems)
            {
                // Every scene object with this name is passed to the registration overload, but
                // only the last match is returned; registration is keyed by ID, not by name.
                if (sceanPageSystem.name.Equals(pageSystemName))
                {
                    pageSys = sceanPageSystem;
                    RegisterPageSystem(sceanPageSystem);
                }
            }

            return pageSys;
        }

        public void RegisterPageSystem(UIPageSystem pageSystem)
        {
            // A second system with an ID already present is not added; only a warning is logged
            // and the first one stays registered.
            if (!m_regPageSystem.ContainsKey(pageSystem.ID))
            {
                m_regPageSystem.Add(pageSystem.ID, pageSystem);
            }
            else
                Debug.LogWarning(string.Format("{0} is already existed", pageSystem.ID));
        }

        public void RegisterUIButtonID(UIButtonID buttonID)
        {
            if (buttonID != null && m_regButtonIDs.Contains(buttonID) == false)
                m_regButtonIDs.Add(buttonID);
        }

        public void UnRegisterUIButtonID(UIButtonID buttonID)
        {
            if (buttonID != null && m_regButtonIDs.Contains(buttonID) == true)
                m_regButtonIDs.Remove(buttonID);
        }

        #endregion

        #region Get
        public UIPageSystem GetPageSystem(string systemID)
        {
            UIPageSystem pageSys = null;
            // Returns null for an unknown ID instead of throwing as the dictionary indexer would.
            if (m_regPageSystem.ContainsKey(systemID))
            {
                pageSys = m_regPageSystem[systemID];
            }
            return pageSys;
        }

        public bool IsPageRegistered(UIPage page)
        {
            return m_regPages.Contains(page);
        }

        public T GetPage<T>() where T : UIPage
        {
            T page = null;

            // Returns the first page in registration order that is a T, or null if none is.
            foreach (var item in m_regPages)
            {
                page = item as T;
                if (page != null)
                    break;
            }
            return page;
        }

        public T GetActivePage<T>() where T : UIPage
        {
            T page = null;

            foreach (var item in m_regPages)
            {
                // Only activeSelf is checked, so a page whose own object is active but whose
                // parent is inactive still counts as active.
                if (item.gameObject.activeSelf == true)
                {
                    page = item as T;
                    if (page != null)
                        break;
                }
            }
            return page;
        }

        public UIButtonID GetButtonID(string buttonID)
        {
            UIButtonID uiBtnID = null;

            // Clear the registered button IDs, if the UIButtonID has been destroyed.
            for (int i = 0; i < m_regButtonIDs.Count; i++)
            {
                // Unity compares a destroyed object equal to null; removing it and stepping i back
                // keeps the next entry from being skipped.
                if (m_regButtonIDs[i] == null)
                {
                    m_regButtonIDs.RemoveAt(i);
                    i--;
                }
                else if (m_regButtonIDs[i] != null && m_regButtonIDs[i].ButtonID == buttonID)
                {
                    // The loop keeps going after a match to finish pruning, so with duplicate IDs
                    // the last registered one is returned.
                    uiBtnID = m_regButtonIDs[i];
                }
            }

            return uiBtnID;
        }

        public List<T> GetComponentsOnPages<T>() where T : MonoBehaviour
        {
            List<T> components = new List<T>();
            foreach (var item in m_regPages)
            {
                if (item != null)
                {
                    // Inactive children are included, so the result also holds components on
                    // hidden parts of each page.
                    T[] pageComponents = item.GetComponentsInChildren<T>(true);
                    foreach (var component in pageComponents)
                    {
                        components.Add(component);
                    }
                }
            }
            return components;
        }

        public List<T> GetComponentsOnActivePages<T>() where T : MonoBehaviour
        {
            List<T> components = new List<T>();
            foreach (var item in m_regPages)
            {
                // Pages whose own object is inactive are skipped, but inactive children inside an
                // active page are still collected.
                if (item != null && item.gameObject.activeSelf == true)
                {
                    T[] pageComponents = item.GetComponentsInChildren<T>(true);
                    foreach (var component in pageComponents)
                    {
                        components.Add(component);
                    }
                }
            }
            return components;
        }
        #endregion

        /// <summary>
        /// Enalbe/Disable page buttons for tutorial
        /// </summary>
        public void EnalbePageButtons(bool enable)
        {
            // Toggles Buttons, pointer events (with long-press drag on bag items), ScrollRects and
            // InfiniteScrollWindows on every registered page.
            foreach (var item in m_regPages)
            {
                var buttons = item.GetComponentsInChildren<UnityEngine.UI.Button>(true);
                foreach (var btn in buttons)
                {
                    btn.enabled = enable;
                }

                var pointerEvents = item.GetComponentsInChildren<CustomPointerEvent>(true);
                foreach (var ev in pointerEvents)
                {
                    ev.enabled = enable;
                    var bagItemEvent = ev as BagItemEventBehavior;
                    if(bagItemEvent != null)
                    {
                        bagItemEvent.EnableLongPressDragEvent = enable;
                    }
                }

                var scrollRects = item.GetComponentsInChildren<UnityEngine.UI.ScrollRect>(true);
                foreach (var scroll in scrollRects)
                {
                    scroll.enabled = enable;
                }

                var infiniteScroll = item.GetComponentsInChildren<InfiniteScrollWindow>(true);
                foreach (var scroll in infiniteScroll)
                {
                    scroll.enabled = enable;
                }
            }

            // Registered button IDs are toggled separately because they can be registered directly
            // and need not be under any registered page.
            foreach (var item in m_regButtonIDs)
            {
                if (item != null)
                {
                    if (item.Button != null)
                        item.Button.enabled = enable;
                    if (item.CustomPointerEvent != null)
                    {
                        item.CustomPointerEvent.enabled = enable;
                        var bagItemEvent = item.CustomPointerEvent as BagItemEventBehavior;
                        if (bagItemEvent != null)
                        {
                            bagItemEvent.EnableLongPressDragEvent = enable;
                        }
                    }
                }
            }

        }

        public void FocusButtonOrEvent(UnityEngine.UI.Button btn, CustomPointerEvent customEvent)
        {
            // Every registered button and pointer event is disabled except the one equal to btn or
            // customEvent; passing null for both disables them all.
            foreach (var item in m_regButtonIDs)
            {
                if (item != null)
                {
                    if (item.Button != null)
                        item.Button.enabled = item.Button.Equals(btn);
                    if (item.CustomPointerEvent != null)
                    {
                        item.CustomPointerEvent.enabled = item.CustomPointerEvent.Equals(customEvent);
                        var bagItemEvent = item.CustomPointerEvent as BagItemEventBehavior;
                        if (bagItemEvent != null)
                        {
                            // Long-press drag is turned off on all bag items, including the
                            // focused one, so only a plain tap can be used.
                            bagItemEvent.EnableLongPressDragEvent = false;
                        }
                    }
                }
            }

            foreach (var item in m_regPages)
            {
                var buttons = item.GetComponentsInChildren<UnityEngine.UI.Button>(true);
                foreach (var ui_btn in buttons)
                {
                    ui_btn.enabled = ui_btn.Equals(btn);
                }

                var pointerEvents = item.GetComponentsInChildren<CustomPointerEvent>(true);
                foreach (var ev in pointerEvents)
                {
                    ev.enabled = ev.Equals(customEvent);
                    if (ev.enabled)
                        Debug.Log("this one");

                    var bagItemEvent = ev as BagItemEventBehavior;
                    if (bagItemEvent != null)
                    {
                        bagItemEvent.EnableLongPressDragEvent = false;
                    }
                }

                // Scrolling is switched off on every page so the focused control stays under the
                // mask.
                var scrollRects = item.GetComponentsInChildren<UnityEngine.UI.ScrollRect>(true);
                foreach (var scroll in scrollRects)
                {
                    scroll.enabled = false;
                }

                var infiniteScroll = item.GetComponentsInChildren<InfiniteScrollWindow>(true);
                foreach (var scroll in infiniteScroll)
                {
                    scroll.enabled = false;
                }
            }

            if (Mask != null)
            {
                // The mask is shown only when the focused control's own object is active;
                // otherwise it is hidden, though its target is still set below.
                Mask.gameObject.SetActive((btn != null && btn.gameObject.activeSelf) || (customEvent != null && customEvent.gameObject.activeSelf));

                // When both are passed, the button is the mask's target and the pointer event is
                // ignored for placement.
                if (btn != null)
                {
                    Mask.Target = btn.gameObject;
                    Mask.Render();
                }
                else if (customEvent != null)
                {
                    Mask.Target = customEvent.gameObject;
                    Mask.Render();
                }
            }
        }

        public void RegistarTutorial(GameObject tutorialObject)
        {
            // A tutorial is queued only if it carries a PlayMakerFSM, has not finished before, the
            // player level is below 10, the "DeviceChanged" key is absent and the same prefab is
            // not already queued.
            if (tutorialObject != null && tutorialObject.GetComponent<PlayMakerFSM>() != null &&
                m_FinishedTutorials.Contains(tutorialObject.name) == false && 
                PlayerSystem.Instance.PlayerInfo.Level < 10 && 
                 PlayerPrefs.HasKey("DeviceChanged") == false && 
                m_TutorialObjects.Contains(tutorialObject) == false)
            {
                // A tutorial already running under this name is not queued again.
                if (m_RunningTutorial != null && m_RunningTutorial.name == tutorialObject.name)
                    return;

                m_TutorialObjects.Enqueue(tutorialObject);
            }
        }

        public void SetTutorialIsDone()
        {
            // Must run before the running reference is cleared, because saving reads the running
            // tutorial's name.
            SaveTutorialIsDone();
            m_RunningTutorial = null;

            // Any pages left open in the "MessageBox" page system are cleared when the tutorial
            // ends.
            UIPageSystem msgboxSystem = GetPageSystem("MessageBox");
            if (msgboxSystem != null)
                msgboxSystem.ClearPages();

            // SaveTutorialIsDone makes the same call; it only clears the new-item marks.
            BagSystem.Instance.BagInfoObject.RemoveItemFirst();            
            // Cards are re-sorted on every BagUI found on registered pages, including hidden ones.
            var pages = UIPageManager.Instance.GetComponentsOnPages<BagUI>();
            foreach (var item in pages)
            {
                item.SortCards();
            }

        }

        public void SaveTutorialIsDone()
        {
            // With no tutorial running nothing is persisted; only the bag refresh below runs.
            if(m_RunningTutorial != null)
            {
                m_FinishedTutorials.Add(m_RunningTutorial.name);
                // The whole list is written back each time, so the saved key always matches the
                // in-memory list.
                UIUtility.SaveListToPlayerPrefs(TUTORIAL_DATA_KEY, m_FinishedTutorials);
            }

            BagSystem.Instance.BagInfoObject.RemoveItemFirst();
            var pages = UIPageManager.Instance.GetComponentsOnPages<BagUI>();
            foreach (var item in pages)
            {
                item.SortCards();
            }
        }

        public void SetTutorialIsNotDone()
        {
            // Nothing is saved, so a tutorial ended this way can be queued again by a later
            // RegistarTutorial call.
            m_RunningTutorial = null;

            UIPageSystem msgboxSystem = GetPageSystem("MessageBox");
            if(msgboxSystem != null)
                msgboxSystem.ClearPages();

            BagSystem.Instance.BagInfoObject.RemoveItemFirst();
            var pages = UIPageManager.Instance.GetComponentsOnPages<BagUI>();
            foreach (var item in pages)
            {
                item.SortCards();
            }
        }
    }
}
