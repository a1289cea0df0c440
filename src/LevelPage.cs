/*
 * Builds the level list for one act. InitPageContent takes the act id from the last '-' segment of
 * PageID, finds that act in the current faction and stores it in LevelSystem.Act. It then asks
 * ContentManager to load the act, with UpdatePageData subscribed to the load-complete notice.
 * UpdatePageData creates one LevelItem for each level that may be shown and attaches a
 * ButtonReference that points to the next page. The title and back buttons are reset on init, on
 * reactivation and after each fill.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

namespace GalriVo.Inverse
{
    public class LevelPage : UIPage
    {
        public ScrollWindow ScrollWindow;
        public Button Story;
        public Text StoryText;
        /// <summary>
        /// Page name that each level item's ButtonReference opens when it is clicked.
        /// </summary>
        public string ScrollWindowReferPage = string.Empty;
        public string StoryReferPage = string.Empty;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // PageID "act-3" yields "3" and act 3; Split returns the whole string when there is no
            // '-', so "12" also yields act 12.
            string[] pageSLevelInfo = PageID.Split('-');
            if (pageSLevelInfo != null && pageSLevelInfo.Length > 0)
            {
                string levelIDString = pageSLevelInfo[pageSLevelInfo.Length - 1];
                int levelID = 0;
                if (int.TryParse(levelIDString, out levelID))
                {
                    if (null != LevelSystem.Instance.Faction)
                    {
                        // If no act matches, Act becomes null and the page loads nothing. When
                        // parsing fails, the earlier Act is kept.
                        LevelSystem.Instance.Act = LevelSystem.Instance.Faction.acts.Find(act =>
                            {
                                return act.id == levelID;
                            });
                    }
                }

                if (LevelSystem.Instance.Act == null)
                {
                    SetOuterButtons();
                    return;
                }

                ContentManager.Instance.AddLoadAct(LevelSystem.Instance.Act.id);
                // ContentManager drops its listeners after each notice, so this is added per load.
                ContentManager.Instance.notifyLoadComplete += UpdatePageData;
                // When LoadGo returns true, the loading page is shown and the tutorial ready flag
                // is cleared; UpdatePageData reverses both.
                if (ContentManager.Instance.LoadGo(true))
                {
                    UITutorialScriptControl.IsLevelPageReadyFlag = false;
                    UIUtility.ShowLoadingPage(true);
                }
            }
            SetOuterButtons();
        }

        public void UpdatePageData()
        {
            UIUtility.ShowLoadingPage(false);
            UITutorialScriptControl.IsLevelPageReadyFlag = true;

            // Clearing first keeps a repeated load from stacking a second copy of the items.
            ScrollWindow.ClearItems();
            var level_act = LevelSystem.Instance.Act;
            bool hasFinishedAct = LevelSystem.Instance.IsFinishedAct(level_act.id);
            if (level_act != null)
            {
                for (int current_scrollwindow_index = 0, Total_Act = level_act.levels.Count;
                     current_scrollwindow_index < Total_Act;
                     current_scrollwindow_index++)
                {
                    LevelFlowContent.LevelDetail levelDetail = level_act.levels[current_scrollwindow_index];

                    // A level that CanShowTheLevel rejects, or one with no loaded content, gets no
                    // item, so item positions need not match level indices.
                    if (!LevelSystem.Instance.CanShowTheLevel(levelDetail.id))
                    {
                        continue;
                    }

                    LevelContent lc = ContentManager.Instance.GetLevelContent(levelDetail.id);

                    if (null != lc)
                    {
                        // 过了剧情关，特殊难度关卡直接跳过
                        if (hasFinishedAct && levelDetail.type == 1)
                        {
                            continue;
                        }
                        var item = ScrollWindow.CreateItem();
                        if (null != item)
                        {
                            LevelItem levelItem = item.GetComponent<LevelItem>();

                            if (levelItem != null)
                            {
                                // Filling the detail before the button is wired means costs and
                                // the blackout are already set when the item can first be clicked.
                                levelItem.SetLevelDetail(levelDetail);
                            }


                            Button b = item.GetComponent<Button>();
                            if (b != null)
                            {
                                // LevelItem.OnButtonClick finds this component by GetComponent;
                                // with PageID "act-3" and level 105, the next page's id becomes
                                // "act-3-105".
                                ButtonReference Reference = item.AddComponent<ButtonReference>();
                                if (Reference != null)
                                {
                                    Reference.PageSystem = PageSystem;
                                    Reference.PageName = ScrollWindowReferPage;
                                    Reference.PageID = string.Format("{0}-{1}", PageID, level_act.levels[current_scrollwindow_index].id.ToString());
                                    // The click listener is added only when the item has both a
                                    // Button and the new ButtonReference.
                                    b.onClick.AddListener(levelItem.OnButtonClick);
                                }
                            }
                        }
                    }
                }
                ScrollWindow.UpdateContentRectSize();
                // Scrolls back to the first item after the content size is recalculated for the
                // new set of items.
                ScrollWindow.SetToItem(0);
                SetOuterButtons();
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        //back button function
        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f, false, false);
        }

        void SetOuterButtons()
        {
            // Only a ContentPageSystem has the menu, back button and title to adjust; other page
            // systems are left alone.
            ContentPageSystem contentPage = PageSystem as ContentPageSystem;
            if (contentPage != null)
            {
                contentPage.ResetMainMenuButtons();
                contentPage.BackButton.SetActive(true);
                contentPage.Title.SetActive(true);

                contentPage.SetTitleLocalizationID("id_title_levelpage");
            }
        }
    }
}
