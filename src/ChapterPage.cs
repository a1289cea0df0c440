/*
 * Lists the acts of one faction, chosen by the last dash-separated part of PageID. InitPageContent
 * parses that part as a faction id and stores the match in LevelSystem.Instance.Faction.
 * InitPageData then builds a ChapterItem for each act LevelSystem lets it show. Each item's button
 * gets a ButtonReference that pushes the next page with this PageID plus the act id.
 * SetOuterButtons sets up the shared ContentPageSystem back button and title on first show and on
 * each reactivation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace GalriVo.Inverse
{
    public class ChapterPage : UIPage
    {
        public ScrollWindow ScrollWindow;
        public string ReferPagePrefabName = string.Empty;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // For example, "Map-3" gives "3", so faction id 3. A PageID with no dash yields the
            // whole string.
            string[] pages = PageID.Split('-');
            if (null != pages && pages.Length > 0)
            {
                string chapterIDString = pages[pages.Length - 1];
                int chapterID = 0;
                // If the part does not parse or Land is null, Faction keeps its previous value,
                // and the check below still builds items from it.
                if (int.TryParse(chapterIDString, out chapterID)
                    && null != LevelSystem.Instance.Land)
                {
                    // Find returns null when no faction has this id, so no items are built.
                    LevelSystem.Instance.Faction = LevelSystem.Instance.Land.factions.Find(faction => { return faction.id == chapterID; });
                }
                if (null != LevelSystem.Instance.Faction)
                {
                    InitPageData();
                }
            }

            SetOuterButtons();
        }

        private void InitPageData()
        {
            var faction = LevelSystem.Instance.Faction;
            if (null != faction)
            {
                int count = faction.acts.Count;
                for (int i = 0; i < count; i++)
                {
                    var act = faction.acts[i];
                    LevelFlowContent.LevelActTrigger trigger;
                    // The trigger goes to the ChapterItem, and a null trigger means the item shows
                    // no countdown.
                    if (LevelSystem.Instance.CanShowTheAct(act, out trigger))
                    {
                        var spot = ScrollWindow.CreateItem();
                        var chapter = spot.GetComponent<ChapterItem>();
                        if (null != chapter)
                        {
                            chapter.ConditionTrigger = trigger;
                            chapter.ChapterName.text = ContentLocaleTable.GetMapActName(act.id);
                            chapter.ProgessState = LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NONE;
                            string imageName = ContentManager.Instance.GetImageName(act.linkImageID);
                            // Resizes in the load callback so the background takes the loaded
                            // sprite's own size.
                            ContentResLoadManager.Instance.LoadImage(imageName, chapter.BGImage, (resource) =>
                            {
                                chapter.BGImage.SetNativeSize();
                            });
                        }

                        var button = spot.GetComponent<Button>();
                        if (null != button)
                        {
                            var refer = spot.AddComponent<ButtonReference>();
                            if (null != refer)
                            {
                                refer.PageSystem = PageSystem;
                                // Act type 1 opens WorldChallengePage, and every other type opens
                                // ReferPagePrefabName.
                                if (act.type == 1)
                                {
                                    refer.PageName = "WorldChallengePage";
                                }
                                else
                                {
                                    refer.PageName = ReferPagePrefabName;
                                }
                                // For example, PageID "Map-3" and act 12 give "Map-3-12", so the
                                // next page can read the act id from its own last part.
                                refer.PageID = string.Format("{0}-{1}", this.PageID, act.id.ToString());
                                button.onClick.AddListener(refer.OnBtnClick);
                            }
                        }
                    }
                }
                // Runs once after all items exist so the content size covers them before scrolling
                // to the first item.
                ScrollWindow.UpdateContentRectSize();
                ScrollWindow.SetToItem(0);
            }
        }

        IEnumerator DelaySetNativeSize(Image image)
        {
            // Yielding 0 resumes on the next frame, so the resize happens one frame later.
            yield return 0;
            if (null != image)
            {
                image.SetNativeSize();
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();
        }

        void OnBackButtonClick()
        {
            SwitchPage("MapPage");

            //AudioManager
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1f, false, false);

        }

        void SetOuterButtons()
        {
            // Nothing is set when the page system is not a ContentPageSystem.
            var contentPageSystem = PageSystem as ContentPageSystem;

            if (null != contentPageSystem)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_chapterpage");
            }
        }
    }
}
