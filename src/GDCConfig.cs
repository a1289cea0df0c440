/*
 * Drives a PlayMaker tutorial FSM from the UI. When one of six page types registers, it waits for
 * the page to finish initializing and then sends the matching event; for the result page it writes
 * the level position into an FSM variable instead. While enabled it locks the main menu buttons.
 * It also offers lookups of buttons and scroll items on the top page and places hint prefabs
 * there. A single instance is found or created through Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    public class GDCConfig : MonoBehaviour
    {
        private static GDCConfig m_Instance = null;
        public static GDCConfig Instance
        {
            get
            {
                // Looks up a scene instance first and creates a new GameObject only when none
                // exists.
                if (null == m_Instance)
                {
                    m_Instance = GameObject.FindObjectOfType<GDCConfig>();
                    if (null == m_Instance)
                    {
                        GameObject go = new GameObject("GDCConfig");
                        m_Instance = go.AddComponent<GDCConfig>();
                    }
                }

                return m_Instance;
            }
        }


        public List<Button> MainMenuButtonList;
        public UIPageSystem MainPageSystem;
        private List<int> m_LevelIDList;

        public PlayMakerFSM TutorialFlow;

        private void Awake()
        {
            // Caches the scene instance and subscribes to page registration; only pages registered
            // after this subscription are seen.
            m_Instance = GameObject.FindObjectOfType<GDCConfig>();
            UIPageManager.Instance.OnRegisteredPageHandler += OnRegisteredPageHandler;
        }

        private void OnRegisteredPageHandler(UIPage page)
        {
            // Only these page types get tutorial handling; all other pages are ignored.
            if (page is MapPage
                || page is ChapterPage
                || page is LevelPage
                || page is ResultPage
                || page is GoBattlePage
                || page is LevelFriendPage)
            {
                StartCoroutine(DoSomething(page));
            }
        }

        private IEnumerator DoSomething(UIPage page)
        {
            // Checks once per frame until the page reports it is initialized, so the FSM receives
            // events only after the page content exists.
            while (!page.IsInitialized)
            {
                yield return 0;
            }

            if (page is MapPage)
            {
                TutorialFlow.SendEvent("Map");
            }
            else if (page is ChapterPage)
            {
                TutorialFlow.SendEvent("Chapter");
            }
            else if (page is LevelPage)
            {
                TutorialFlow.SendEvent("Act");
            }
            else if(page is ResultPage)
            {
                FsmInt levelIndex = TutorialFlow.FsmVariables.GetFsmInt("LevelIndex");
                if (null != levelIndex)
                {
                    // FindIndex gives the 0-based position of the current level in its act, or -1
                    // if it is absent. The increment makes this 1-based, so the third level stores
                    // 3 and a missing level stores 0.
                    levelIndex.Value = LevelSystem.Instance.Act.levels.FindIndex((LevelFlowContent.LevelDetail each) => each == LevelSystem.Instance.Level);
                    ++levelIndex.Value;
                }
            }
            else if (page is LevelFriendPage)
            {
                TutorialFlow.SendEvent("Friend");
            }
            else if (page is GoBattlePage)
            {
                // The controls are disabled before the event is sent.
                DoGoBattlePage(page as GoBattlePage);
                TutorialFlow.SendEvent("GoBattle");
            }
        }


        /// <summary>
        /// Locks the battle page by turning off every long-press drag clone under it, the team
        /// scroll window and both arrow buttons.
        /// </summary>
        private void DoGoBattlePage(GoBattlePage page)
        {
            if (null != page)
            {
                LongPressDragDropClone[] draopObjects = page.GetComponentsInChildren<LongPressDragDropClone>();
                if (draopObjects != null)
                {
                    for (int index = 0; index != draopObjects.Length; ++index)
                    {
                        draopObjects[index].enabled = false;
                    }
                }

                FixedHorizontalScrollWindow teamScrollWindow = page.TeamUI.GetComponent<FixedHorizontalScrollWindow>();
                if(null != teamScrollWindow)
                {
                    teamScrollWindow.enabled = false;
                }

                if(null != page.RightButton)
                {
                    page.RightButton.SetActive(false);
                }

                if(null != page.LeftButton)
                {
                    page.LeftButton.SetActive(false);
                }
            }
        }

        private void OnEnable()
        {
            // Main menu buttons stay non-interactive for as long as this component is enabled and
            // become interactive again when it is disabled.
            EnableMainMenuButtons(false);
        }

        private void OnDisable()
        {
            EnableMainMenuButtons(true);
        }

        private void EnableMainMenuButtons(bool enable)
        {
            for (int index = 0; index < MainMenuButtonList.Count; ++index)
            {
                Button button = MainMenuButtonList[index];
                if (null != button)
                {
                    button.interactable = enable;
                }
            }
        }

        /// <summary>
        /// Returns the index-th active Button under the top page of MainPageSystem, in hierarchy
        /// order. Returns null when there is no page or the index is out of range.
        /// </summary>
        public GameObject GetPageButton(int index)
        {
            GameObject page = MainPageSystem.LastPage;
            if (null != page)
            {
                Button[] buttons = page.GetComponentsInChildren<Button>();
                if (buttons != null
                    && index >= 0
                    && index < buttons.Length)
                {
                    return buttons[index].gameObject;
                }
            }

            return null;
        }

        public GameObject GetScrollObject(int index)
        {
            GameObject page = MainPageSystem.LastPage;
            if (null != page)
            {
                ScrollWindow scroll = page.GetComponentInChildren<ScrollWindow>();
                if (null != scroll
                    && index >= 0
                    && scroll.ContentRect.childCount > 0)
                {
                    // Wraps the index around the child count: with 3 items, index 7 gives item 1.
                    // A negative index returns null through the check above.
                    index %= scroll.ContentRect.childCount;
                    Transform item = scroll.ContentRect.GetChild(index);
                    if (null != item)
                    {
                        return item.gameObject;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Instantiates the prefab under the top page of MainPageSystem. Returns null when the
        /// system, the prefab or the page is missing.
        /// </summary>
        public GameObject CreateHintObject(GameObject prefab)
        {
            if (null != MainPageSystem
                && null != prefab)
            {
                GameObject page = MainPageSystem.LastPage;
                if (null != page)
                {
                    return CreateHintObject(page.transform, prefab);
                }
            }

            return null;
        }

        private GameObject CreateHintObject(Transform parent, GameObject prefab)
        {
            if (null != prefab)
            {
                // After parenting, local position, scale and rotation are reset, so the hint sits
                // at the parent's origin at unit scale. Without a parent, the copy stays at the
                // root with the prefab's transform.
                GameObject hintObject = GameObject.Instantiate(prefab) as GameObject;
                if(null != hintObject)
                {
                    if (null != parent)
                    {
                        hintObject.transform.SetParent(parent.transform);
                        hintObject.transform.localPosition = Vector3.zero;
                        hintObject.transform.localScale = Vector3.one;
                        hintObject.transform.localRotation = Quaternion.identity;
                    }
        
                    return hintObject;
                }
            }

            return null;
        }
    
    
    } // Class: GDCConfig
} // Namespace: GalriVo.Inverse
