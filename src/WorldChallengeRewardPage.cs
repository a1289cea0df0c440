/*
 * Shows the world challenge reward tables for the current act as two switchable tabs: a
 * world-points list and a personal-points list. InitPageContent fills both infinite scroll lists
 * from the act's challenge data, only for acts of type 1, then opens on the personal tab. Each tab
 * handler shows its list, sets the point label and value, and swaps the button sprites. The item
 * callbacks fill each row and mark it as cleared from the points and reward level held in
 * WorldChallengeSystem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class WorldChallengeRewardPage : UIPage
    {
        public Text PointTypeText;
        public Text RankPoints;

        public GameObject WorldRewardListObj;
        /// <summary>
        /// Rows are filled on demand through OnWorldListItemUpdate. WorldRewardListObj is the
        /// object switched on and off for this tab.
        /// </summary>
        public VerticalInfiniteScrollWindow WorldRewardList;

        public GameObject PersonalRewardListObj;
        public VerticalInfiniteScrollWindow PersonalRewardList;

        public ImageSpriteLoader WorldRewardButtonImage;
        public Button WorldRewardButton;

        public ImageSpriteLoader PersonalRewardButtonImage;
        public Button PersonalRewardButton;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // STEP 1 - 选_择_正_确_的_act_奖_励_.
            if (LevelSystem.Instance.Act != null && LevelSystem.Instance.Act.type == 1)
            {
                LevelFlowContent.LevelAct.ChallengeData cd = LevelSystem.Instance.Act.challenge;
                {
                    if (cd != null)
                    {
                        // 全服积分奖励表.
                        if (WorldRewardList != null)
                        {
                            WorldRewardList.Init(LevelSystem.Instance.Act.challenge.world, OnWorldListItemUpdate);
                        }

                        // 个人积分奖励表.
                        if (PersonalRewardList != null)
                        {
                            PersonalRewardList.Init(LevelSystem.Instance.Act.challenge.personal, OnPersonalListItemUpdate);
                        }
                    }
                }
            }
            SetOuterButtons();
            // The personal tab is selected last, so it is the one shown when the page opens.
            OnPersonalRewardButtonClick();
        }

        /// <summary>
        /// The active tab's button gets the green sprite and is disabled so it can't be pressed
        /// again. The other button is reset to the off sprite and enabled. Without a current
        /// challenge act, the label and points keep their previous text.
        /// </summary>
        public void OnWorldRewardButtonClick()
        {
            if (WorldChallengeSystem.Instance.CurrentAct != null)
            {
                if (PointTypeText != null)
                {
                    PointTypeText.text = SSLocalization.Instance.GetString("id_worldreward_worldpoint");
                }

                if (RankPoints != null)
                {
                    RankPoints.text = WorldChallengeSystem.Instance.CurrentAct.WorldPoint.ToString();
                }
            }

            if (PersonalRewardListObj != null)
            {
                PersonalRewardListObj.SetActive(false);
            }

            if (WorldRewardListObj != null)
            {
                WorldRewardListObj.SetActive(true);
            }

            if (WorldRewardButtonImage != null)
            {
                WorldRewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
                WorldRewardButtonImage.LoadImage();
            }

            if (WorldRewardButton != null)
            {
                WorldRewardButton.enabled = false;
            }

            if (PersonalRewardButtonImage != null)
            {
                PersonalRewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_OFF;
                PersonalRewardButtonImage.LoadImage();
            }

            if (PersonalRewardButton != null)
            {
                PersonalRewardButton.enabled = true;
            }

            if (WorldRewardList != null)
            {
                // The size is refreshed after the list object has been activated.
                WorldRewardList.UpdateContentRectSize();
            }
        }

        /// <summary>
        /// Mirror of OnWorldRewardButtonClick, with the player's own points and the personal list.
        /// </summary>
        public void OnPersonalRewardButtonClick()
        {
            if (WorldChallengeSystem.Instance.CurrentAct != null)
            {
                if (PointTypeText != null)
                {
                    PointTypeText.text = SSLocalization.Instance.GetString("id_worldreward_playerpoint");
                }

                if (RankPoints != null)
                {
                    RankPoints.text = WorldChallengeSystem.Instance.CurrentAct.PlayerPoint.ToString();
                }
            }

            if (PersonalRewardListObj != null)
            {
                PersonalRewardListObj.SetActive(true);
            }

            if (WorldRewardListObj != null)
            {
                WorldRewardListObj.SetActive(false);
            }

            if (WorldRewardButtonImage != null)
            {
                WorldRewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_OFF;
                WorldRewardButtonImage.LoadImage();
            }

            if (WorldRewardButton != null)
            {
                WorldRewardButton.enabled = true;
            }

            if (PersonalRewardButtonImage != null)
            {
                PersonalRewardButtonImage.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
                PersonalRewardButtonImage.LoadImage();
            }
            if (PersonalRewardButton != null)
            {
                PersonalRewardButton.enabled = false;
            }

            if (PersonalRewardList != null)
            {
                PersonalRewardList.UpdateContentRectSize();
            }
        }

        /// <summary>
        /// 列_表_更_新_.
        /// 
        /// </summary>
        private void OnWorldListItemUpdate(int index, GameObject obj)
        {
            // index comes from the scroll window and refers to the same world list that was passed
            // to Init.
            LevelFlowContent.LevelAct.ChallengeData.ChallengeWorlditem worlditem = LevelSystem.Instance.Act.challenge.world[index];
            RewardItem reward = obj.GetComponent<RewardItem>();
            if (reward != null)
            {
                reward.DragTranslator.InfiniteScrollWindow = WorldRewardList;
                reward.UpdateUI(worlditem);
                // The test is strictly greater. With an item value of 1000, a world total of 1000
                // is not yet clear and 1001 is.
                reward.SetClear(WorldChallengeSystem.Instance.CurrentAct.WorldPoint > (long)worlditem.value);
            }
        }

        private void OnPersonalListItemUpdate(int index, GameObject obj)
        {
            LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem personalitem = LevelSystem.Instance.Act.challenge.personal[index];
            RewardItem reward = obj.GetComponent<RewardItem>();
            if (reward != null)
            {
                reward.DragTranslator.InfiniteScrollWindow = PersonalRewardList;
                reward.UpdateUI(personalitem);
                // The last RewardLevel rows count as cleared. With TotalLevels 10 and RewardLevel
                // 3, the test is 6 < index, so rows 7, 8 and 9 are clear. A RewardLevel of 0
                // clears none.
                reward.SetClear(WorldChallengeSystem.Instance.CurrentAct.TotalLevels - 1 - WorldChallengeSystem.Instance.CurrentAct.RewardLevel < index);
            }
        }

        #region Handle Public Page Methods ==============================================================================

        /// <summary>
        /// Only the title and back button are reapplied; the lists keep their state.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        /// <summary>
        /// Pops this page and shows the menu again. The back sound plays even without a page
        /// system.
        /// </summary>
        private void OnBackButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem ps = PageSystem as ContentPageSystem;
            if (ps != null)
            {
                ps.ResetMainMenuButtons();
                ps.BackButton.SetActive(true);
                ps.Title.SetActive(true);
                ps.SetTitleLocalizationID("id_title_worldchallenge");
            }
        }

        #endregion
    }
}
