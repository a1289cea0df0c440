/*
 * A tutorial step that waits for the player to click one highlighted UI target. OnEnter can
 * disable page buttons. OnUpdate waits until every page system is idle, then sets up or hides the
 * tutorial OK page and calls Init. Init turns TargetID into a Button or CustomPointerEvent
 * according to m_TargetType, focuses it, hooks the click and spawns a highlight effect. If the OK
 * page is missing or still animating, setup is deferred through m_WaitForAnimatorFinish. The click
 * runs OnActionFinish, which unhooks the click, closes the mask, lets the OK page react, destroys
 * the effect, re-enables buttons and finishes.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("UI Tutorial Click")]
    public class UITutorialClick : FsmStateAction
    {
        public FsmBool ShowMessageBox;

        public FsmString MessageText;

        /// <summary>
        /// Passed to the OK page as its vertical offset, both when changing its content and when
        /// showing it again.
        /// </summary>
        public FsmFloat MessageBoxYOffset;

        private TutorialOKPage m_OKPage;

        private bool IsMessgeBoxCreated; //!< 标记是否已经创建（替换）TutorialOKPage的内容，用于防止重复触发
        
        /// <summary>
        /// effect prefab.
        /// </summary>
        public FsmGameObject EffectObject;

        /// <summary>
        /// Decides how TargetID is read: as a button ID string, a faction index, a bag item ID, or
        /// a slot or list index.
        /// </summary>
        public UITutorialTargetType m_TargetType;

        /// <summary>
        /// Parsed according to m_TargetType. When it is empty, no lookup runs and the fields
        /// cleared by Init keep any target from the last attempt.
        /// </summary>
        public FsmString TargetID;

        /// <summary>
        /// Defaults to false, which leaves buttons enabled on entry. OnActionFinish enables them
        /// again whichever value is set.
        /// </summary>
        public FsmBool DisableButtons = false;

        /// <summary>
        /// Added to the effect's position, which is the target's bottom-right corner for UI
        /// targets.
        /// </summary>
        public FsmVector3 EffectOffset;

        /// <summary>
        /// Found by Init. When both this and the event handler are set, the Button is the one whose
        /// click is hooked.
        /// </summary>
        private Button m_TargetButton;

        private CustomPointerEvent m_TargetEventHandler;

        /// <summary>
        /// Real effect object.
        /// </summary>
        private GameObject m_Effect;

        /// <summary>
        /// Set only once a target is found. Until then, OnUpdate retries Init on every frame in
        /// which the page system is idle.
        /// </summary>
        private bool m_IsInit;

        /// <summary>
        /// Set by InitMessageBox when the OK page is missing or animating, so that the normal Init
        /// call is held back until the deferred branch below runs.
        /// </summary>
        private bool m_WaitForAnimatorFinish;

        public override void OnEnter()
        {
            // Reset on each entry because the same action instance is reused every time the state
            // is entered.
            m_IsInit = false;
            IsMessgeBoxCreated = false;

            if ( DisableButtons.Value )
            {
                // DisableButtons is true here, so this passes false.
                UIPageManager.Instance.EnalbePageButtons( !DisableButtons.Value ); //! Disable Buttons
            }
        }

        public override void OnUpdate()
        {
            // The lookup is repeated each frame until a target exists, so a target that appears
            // after entry is still found.
            if (!m_IsInit && UIPageManager.Instance.IsAllPageSystemIdle())
            {
                if (!IsMessgeBoxCreated)
                {
                    InitMessageBox();
                }

                if (!m_WaitForAnimatorFinish)
                {
                    Init();
                }
            }

            // Deferred path. It waits while the OK page animates, then shows the tutorial OK page
            // again if a message is wanted, clears the flag and runs Init. If Init still finds
            // nothing, the retry path above takes over on later frames.
            if (m_WaitForAnimatorFinish)
            {
                if (null != m_OKPage && m_OKPage.IsAnimating)
                {
                    return;
                }

                if (ShowMessageBox.Value)
                {
                    UIUtility.ShowTutorialOKPage(MessageText.Value, MessageText.Value, null, MessageBoxYOffset.Value);
                    IsMessgeBoxCreated = true;
                }

                m_WaitForAnimatorFinish = false;
                Init();
            }
        }

        /// <summary>
        /// Turns TargetID into a click source for the current m_TargetType, then wires it up. If no
        /// Button or handler is found, it returns with m_IsInit still false, so OnUpdate calls it
        /// again.
        /// </summary>
        private void Init()
        {
            if (!string.IsNullOrEmpty(TargetID.Value))
            {
                // Cleared so that a target from an earlier attempt or entry is not hooked again.
                m_TargetButton = null;
                m_TargetEventHandler = null;
                switch (m_TargetType)
                {
                    case UITutorialTargetType.UI_BUTTON:
                        {
                            // A miss logs a warning, and because Init is retried, the warning
                            // repeats each idle frame until the ID is found.
                            UIButtonID buttonID = UIPageManager.Instance.GetButtonID(TargetID.Value);
                            if (buttonID != null)
                            {
                                m_TargetButton = buttonID.Button;
                                m_TargetEventHandler = buttonID.CustomPointerEvent;
                            }
                            else
                            {
                                Debug.LogWarning(string.Format("Cannot find UIButtonID: {0}", TargetID.Value));
                            }
                        }
                        break;

                    case UITutorialTargetType.MAP_FACTION_INDEX:
                        {
                            MapPage mapPage = UIPageManager.Instance.GetActivePage<MapPage>();
                            if (mapPage != null)
                            {
                                int factionIndex = 0;
                                //! Because two child objects "BattleInfoSpawn" and "BattlInfoCached" before FactionRoot nodes.
                                if (int.TryParse(TargetID.Value, out factionIndex))
                                {
                                    // Worked example: TargetID "0" selects child 2 of the map
                                    // page. The childCount check keeps GetChild within range.
                                    factionIndex += 2;
                                    if (factionIndex < mapPage.transform.childCount)
                                    {
                                        Transform factionRoot = mapPage.transform.GetChild(factionIndex);
                                        if (factionRoot != null)
                                        {
                                            // Both are searched under the faction root. The Button
                                            // found here wins when the click is hooked.
                                            m_TargetButton = factionRoot.GetComponentInChildren<Button>();
                                            m_TargetEventHandler = factionRoot.GetComponentInChildren<CustomPointerEvent>();
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.BAG_ITEM_ID:
                        {
                            List<BagItem> bagItemList = UIPageManager.Instance.GetComponentsOnActivePages<BagItem>();
                            uint bagItemID = 0;
                            // Only the event handler is set, taken from the first bag item on the
                            // active pages whose ItemID matches.
                            if (uint.TryParse(TargetID.Value, out bagItemID))
                            {
                                foreach (BagItem bagItem in bagItemList)
                                {
                                    if (bagItem.Data.ItemID == bagItemID)
                                    {
                                        m_TargetEventHandler = bagItem.EventHandler;
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.TEAM_WHEEL_SLOT_NUMBER:
                        {
                            EditTeamPage editTeamPage = UIPageManager.Instance.GetActivePage<EditTeamPage>();
                            TeamInfo teamInfo = null;
                            if (editTeamPage != null && editTeamPage.TeamUI != null)
                            {
                                teamInfo = editTeamPage.TeamUI.CurrentTeam;
                            }
                            // Items are gathered from all pages, not only active ones. A match
                            // must belong to the team shown on the active EditTeamPage. Without
                            // that page, teamInfo stays null and only items whose Team is null
                            // match.
                            List<EditTeamItem> editTeamItems = UIPageManager.Instance.GetComponentsOnPages<EditTeamItem>();
                            int slotNum = 0;
                            if (int.TryParse(TargetID.Value, out slotNum))
                            {
                                foreach (EditTeamItem editTeamItem in editTeamItems)
                                {
                                    if (editTeamItem.Team == teamInfo && slotNum < editTeamItem.HeroFace.Length && editTeamItem.HeroFace[slotNum] != null)
                                    {
                                        // The handler is a LongPressDragDropClone, which has its
                                        // drag turned off further down.
                                        m_TargetEventHandler = editTeamItem.HeroFace[slotNum].GetComponent<LongPressDragDropClone>();
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.TEAM_MEMBER_SLOT_NUMBER:
                        {
                            TeamMemberPage teamMemberPage = UIPageManager.Instance.GetActivePage<TeamMemberPage>();
                            if (teamMemberPage != null)
                            {
                                int slotNum = 0;
                                // The bounds checks use slotNum only after TryParse succeeds,
                                // because && stops at the first false test.
                                if (int.TryParse(TargetID.Value, out slotNum) && slotNum < teamMemberPage.Members.Length && teamMemberPage.Members[slotNum] != null)
                                {
                                    m_TargetEventHandler = teamMemberPage.Members[slotNum].GetComponent<ClickDetector>();
                                }
                            }
                        }
                        break;
                    case UITutorialTargetType.LEVEL_ITEM_INDEX:
                        {
                            List<LevelItem> levelItems = UIPageManager.Instance.GetComponentsOnActivePages<LevelItem>();
                            int levelIndex = 0;
                            // The index counts in the order that GetComponentsOnActivePages
                            // returns the items; for example, "0" is the first LevelItem found.
                            if (int.TryParse(TargetID.Value, out levelIndex) && levelIndex < levelItems.Count && levelItems[levelIndex] != null)
                            {
                                m_TargetButton = levelItems[levelIndex].GetComponent<Button>();
                            }
                            else
                            {
                                break;
                            }
                        }
                        break;

                    case UITutorialTargetType.CHAPTER_ITEM_INDEX:
                        {
                            List<ChapterItem> chapterItems = UIPageManager.Instance.GetComponentsOnActivePages<ChapterItem>();
                            int chapterIndex = 0;
                            if (int.TryParse(TargetID.Value, out chapterIndex) && chapterIndex < chapterItems.Count && chapterItems[chapterIndex] != null)
                            {
                                m_TargetButton = chapterItems[chapterIndex].GetComponent<Button>();
                            }
                            else
                            {
                                break;
                            }
                        }
                        break;

                    case UITutorialTargetType.FRIEND_ITEM_INDEX:
                        {
                            List<FriendItem> friendItems = UIPageManager.Instance.GetComponentsOnActivePages<FriendItem>();
                            int friendIndex = 0;
                            if (int.TryParse(TargetID.Value, out friendIndex) && friendIndex < friendItems.Count && friendItems[friendIndex] != null)
                            {
                                // As with levels and chapters, the Button must be on the item
                                // object itself. The gacha case below also searches the item's
                                // children.
                                m_TargetButton = friendItems[friendIndex].GetComponent<Button>();
                            }
                        }
                        break;

                    case UITutorialTargetType.GACHA_ITEM_INDEX:
                        {
                            List<GachaItem> gachaItems = UIPageManager.Instance.GetComponentsOnActivePages<GachaItem>();
                            int gachaIndex = 0;
                            if (int.TryParse(TargetID.Value, out gachaIndex) && gachaIndex < gachaItems.Count && gachaItems[gachaIndex] != null)
                            {
                                m_TargetButton = gachaItems[gachaIndex].GetComponentInChildren<Button>();
                            }
                        }
                        break;
                }
            }
            
            // If neither was found, nothing below runs and m_IsInit stays false, so the lookup
            // repeats.
            if (m_TargetButton != null || m_TargetEventHandler != null)
            {
                // Disable Drag
                LongPressDragDropClone longPressDragDropClone = m_TargetEventHandler as LongPressDragDropClone;
                if (longPressDragDropClone != null)
                {
                    // Drag is turned off so that pressing the tutorial target cannot start a
                    // long-press drag.
                    longPressDragDropClone.EnableDrag = false;
                }

                //!Register Action.
                GameObject targetGameObject = null;
                // Only one click source is hooked: the Button if present, otherwise the event
                // handler. Both are still passed to FocusButtonOrEvent.
                if (m_TargetButton != null)
                {
                    targetGameObject = m_TargetButton.gameObject;
                    m_TargetButton.onClick.AddListener(OnActionFinish);
                }
                else if (m_TargetEventHandler != null)
                {
                    targetGameObject = m_TargetEventHandler.gameObject;
                    m_TargetEventHandler.OnClickEvent += OnActionFinish;
                }

                UIPageManager.Instance.FocusButtonOrEvent(
                    m_TargetButton,
                    m_TargetEventHandler);
                //! Instantiate effect
                if (null != EffectObject.Value)
                {
                    m_Effect = GameObject.Instantiate(EffectObject.Value) as GameObject;
                    // With worldPositionStays false, the prefab's local values are kept relative
                    // to the UIPageManager transform.
                    m_Effect.transform.SetParent(UIPageManager.Instance.transform, false);
                    Canvas canvas = m_Effect.GetComponent<Canvas>();
                    if (canvas == null)
                    {
                        canvas = m_Effect.AddComponent<Canvas>();
                    }
                    // Override sorting on the "MessageBox" sorting layer lets the effect sort on
                    // that layer instead of following its parent canvas order.
                    canvas.overrideSorting = true;
                    canvas.sortingLayerName = "MessageBox";
                    // Compute Position
                    RectTransform rectTrans = targetGameObject.transform as RectTransform;
                    if (rectTrans != null)
                    {
                        Vector3[] worldCorners = new Vector3[4];
                        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right,
                        // so index 3 is the target's bottom-right corner.
                        rectTrans.GetWorldCorners(worldCorners);
                        m_Effect.transform.position = worldCorners[3] + EffectOffset.Value;
                    }
                    else
                    {
                        m_Effect.transform.position = targetGameObject.transform.position + EffectOffset.Value;
                    }
                    // The scale is reset to one after parenting so the effect keeps its authored
                    // size under the manager.
                    m_Effect.transform.localScale = Vector3.one;
                }
                else
                {
                    // A missing effect only logs a warning; the click is still hooked and the step
                    // still counts as initialised.
                    Debug.LogWarning(string.Format("EffectObject is null State Name: {0}", Fsm.ActiveStateName));
                }

                m_IsInit = true;
            }
        }

        /// <summary>
        /// If the OK page exists and is idle, it gets the new message or is hidden, depending on
        /// ShowMessageBox. A null PageAnimator counts as idle. A missing or animating page defers
        /// the work to OnUpdate through m_WaitForAnimatorFinish.
        /// </summary>
        private void InitMessageBox()
        {
            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null && (null == m_OKPage.PageAnimator || !m_OKPage.IsAnimating))
            {
                if (ShowMessageBox.Value)
                {
                    m_OKPage.ChangePageContent(MessageText.Value, null, MessageBoxYOffset.Value);
                }
                else
                {
                    m_OKPage.HidePage();
                }
            }
            else
            {
                m_WaitForAnimatorFinish = true;
            }
        }

        /// <summary>
        /// Runs on the target's click. It detaches from both sources because either one may have
        /// been hooked.
        /// </summary>
        private void OnActionFinish()
        {
            //!Remove Action.
            if (m_TargetButton != null)
            {
                m_TargetButton.onClick.RemoveListener(OnActionFinish);
            }
            if (m_TargetEventHandler != null)
            {
                m_TargetEventHandler.OnClickEvent -= OnActionFinish;
            }

            // Close Tutorial Mask
            UIPageManager.Instance.AutoCloseMask(Fsm);

            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null)
            {
                m_OKPage.CheckAction(Fsm);   
            }

            // Only the gacha message sends an analytics event here: an "Accept" for the type name
            // looked up from the message key, which is "Gacha".
            if (MessageText.Value != null && MessageText.Value.Equals("UI_TUTORIAL_GACHA_1"))
            {
                AnalyticsManager.SendTutorialSelectionEvent(UITutorialAnalytics.GetTutorialTypeByName(MessageText.Value), "Accept");
            }

            // The highlight effect created by Init is removed once the click happens.
            GameObject.Destroy(m_Effect);

            // Buttons are enabled again on every click, whether or not DisableButtons turned them
            // off.
            UIPageManager.Instance.EnalbePageButtons(true); //! Enable buttons

            Finish();
        }
    }
}
