/*
 * Lets the player pick up to eight sellable material items from the bag and feed them to one hero.
 * Before anything is sent, it previews the gold cost, the experience gained and the resulting
 * level, HP and power. InitPageContent finds the hero from the page ID, sets BagUI to show only
 * materials, and wires bag clicks to toggle BagUI.MarkItems. Each change reruns
 * UpdateHeroPowerUpInfo, which recomputes the cost and experience and redraws the preview.
 * Confirming opens a yes/no box, and Yes checks gold and sends the request; a successful reply
 * plays an animation page or goes straight to OnPowerUpAnimationFinish, which applies the stored
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class HeroPowerupPage : UIPage
    {
        public HeroInfoUI HeroInfoUI = null;
        public BagUI BagUI = null;
        public Text BagSizeText = null;
        public Text ExperiencePlusText = null;
        public Text NextExperienceText = null;
        public Text LevelPlusText = null;
        public Text HPPlusText = null;
        public Text PowerPlusText = null;
        public Text MaxLevel = null;
        public Button ConfirmButton = null;

        /// <summary>
        /// Gold the current selection costs, worked out as item count times hero level times
        /// m_GoldPerLevel; set in UpdateHeroPowerUpInfo and compared with the player's gold in
        /// OnYesButtonClicked.
        /// </summary>
        protected int m_RequiredGoldAmount;
        /// <summary>
        /// Sum of the selected items' MixValue, with items of the hero's class weighted by 1.5; it
        /// feeds the level, HP and power preview.
        /// </summary>
        protected int m_ExperienceGained;
        /// <summary>
        /// Cap on BagUI.MarkItems, enforced in OnBagItemClicked and shown as the denominator of
        /// BagSizeText.
        /// </summary>
        protected int m_MaxSelectedItemCount = 8;
        protected int m_GoldPerLevel = 100;

        /// <summary>
        /// Reply data from the last successful power-up, kept so that OnPowerUpAnimationFinish can
        /// apply the new level and total experience once the animation page is done; null until the
        /// first success.
        /// </summary>
        private ReplyItemPowerUpSchema m_packet;

        /// <summary>
        /// Hero being powered up, found by GUID in InitHeroInfoUI; it is not set when PageID does
        /// not parse as a ulong.
        /// </summary>
        public HeroInfo HeroInfo
        {
            get;
            private set;
        }

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // The main menu page is hidden while this page is open, and PageEnd shows it again.
            MainMenuPage mainMenuPage = UIPageManager.Instance.GetPage<MainMenuPage>();
            if (mainMenuPage != null)
            {
                mainMenuPage.gameObject.SetActive(false);
            }

            // The hero must be found first, because UpdateHeroPowerUpInfo and the BagUI setup
            // below both read HeroInfo.Level.
            InitHeroInfoUI();
            UpdateHeroPowerUpInfo();

            // BagUI lists only materials, with no heroes, equipment, empty frames or clean button;
            // a click toggles selection and a long press opens a detail page.
            if (BagUI != null)
            {
                BagUI.ShowEmptyFrame = false;
                BagUI.ShowHero = false;
                BagUI.ShowMaterial = true;
                BagUI.ShowEquipment = false;
                BagUI.AddCleanButton = false;
                BagUI.InitData();
                BagUI.OnSourceClick = OnBagItemClicked;
                BagUI.OnLongTermPressEnter = OnBagItemLongTernPress;
                // Gold text starts from the hero's current level with false here, while
                // ReActivePage passes true.
                BagUI.StartShowPowerUpGoldText(HeroInfo.Level, false);
                BagUI.UpdateUI();
            }

            SetOuterButtons();
        }

        public override void PageEnd()
        {
            MainMenuPage mainMenuPage = UIPageManager.Instance.GetPage<MainMenuPage>();
            if (mainMenuPage != null)
            {
                mainMenuPage.gameObject.SetActive(true);
            }

            // serverConnection stays null when the lock did not change or the request could not be
            // created, and only then are the frame rate and end-process flags set in this method.
            ServerConnection serverConnection = null;
            if (HeroInfoUI.IsLockChanged)
            {
                serverConnection = ServerConnection.CreateServerConnectionUI(new RequestLockItem(HeroInfo.GUID, HeroInfo.IsLock), null);
                if (serverConnection != null)
                {
                    int retryCounter = 0;
                    // All three outcome handlers are empty, so this page does nothing with the
                    // lock request's result.
                    serverConnection.ConnectionSucceededHandler = (ServerRepliedPacketGroup group) => { };
                    serverConnection.ConnectionFailedHandler = (int erroID, string erroMessage) => { };
                    serverConnection.ConnectionTimeOutHandler = () => { };
                    // A failure is retried only for error IDs of zero or less. A time-out is
                    // retried while the pre-incremented counter stays below three, so the first
                    // two time-outs retry and the third does not.
                    serverConnection.CanConnectionFailedRetryHandler = (int errorID) => errorID <= 0;
                    serverConnection.CanTimeOutRetryHandler = () => ++retryCounter < 3;
                }
                else
                {
                    Debug.LogError("RequestLockItem error");
                }
            }

            if (serverConnection == null)
            {
                Application.targetFrameRate = 20;
                EndProcessResult = true;
                EndProcessDone = true;
            }

            base.PageEnd();
        }

        public void OnConfirmButtonClicked()
        {
            // Nothing happens with an empty selection; the box's content is filled in
            // OnMessageBoxCreatedCallback, and its buttons call OnYesButtonClicked or
            // OnNoButtonClicked.
            if (BagUI.MarkItems.Count > 0)
            {
                UIUtility.ShowYesNoPage("id_hero_power_up_page_power_up_yes_no_title", string.Empty, "HeroPowerUpContent",
                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnYesButtonClicked, OnNoButtonClicked, OnMessageBoxCreatedCallback);
            }
        }

        /// <summary>
        /// Runs after a successful power-up with the server's level and total experience. MarkItems
        /// is cleared first, so the UpdateHeroPowerUpInfo call at the end computes zero cost and
        /// zero gained experience.
        /// </summary>
        public void UpdateAfterHeroPoweredUp(int level, int totalExperience)
        {
            BagUI.MarkItems.Clear();
            BagUI.UpdateUI();

            if (HeroInfo != null)
            {
                HeroInfo.UpdateHeroByLevelAndTotalExperience(level, totalExperience);
                UpdateHeroInfoUI();
            }

            if (BagUI != null)
            {
                BagUI.UpdateData();
            }

            // The power-up effect is parented to the icon's parent and plays only when both the
            // icon and its parent exist.
            if (HeroInfoUI.Icon != null && HeroInfoUI.Icon.transform.parent != null)
            {
                StartCoroutine(UIUtility.PlayEffect(PathConfig.EFFECT_PREFABS_PATH + "PowerUp_Fx", HeroInfoUI.Icon.transform.parent));
            }

            UpdateHeroPowerUpInfo();
        }

        public void OnYesButtonClicked()
        {
            // Gold is widened to long for the comparison; when it is short, an error box is shown
            // and no request is sent.
            if ((long)BagSystem.Instance.Gold < m_RequiredGoldAmount)
            {
                UIUtility.ShowOKPage("id_hero_power_up_page_confirm_error_title", "id_hero_power_up_page_confirm_error_content", null,
                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
            }
            else if (HeroInfo != null && BagUI.MarkItems.Count > 0)
            {
                // GUIDs go to the server and icons to the animation page, both in MarkItems order;
                // a null entry is left out of both lists.
                List<ulong> itemGUIDs = new List<ulong>();
                List<string> icons = new List<string>();
                for (int i = 0; i < BagUI.MarkItems.Count; i++)
                {
                    UICardItem item = BagUI.MarkItems[i];
                    if (item != null)
                    {
                        itemGUIDs.Add(item.GUID);
                        icons.Add(item.Image);
                    }
                }

                ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestHeroPowerUp(HeroInfo.GUID, itemGUIDs), null);
                if (serverConnection != null)
                {
                    // The power-up request is never retried; any connection failure or time-out, or
                    // a reply with SuccessType of zero or less, sends the player to the relogin page.
                    serverConnection.CanConnectionFailedRetryHandler = (int errorID) => false;
                    serverConnection.CanTimeOutRetryHandler = () => false;
                    serverConnection.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                    {
                        OnForceRelogin();
                    };
                    serverConnection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) =>
                    {
                        // A reply without a ReplyHeroPowerUpPacket is dropped: there is no
                        // animation, no update and no relogin.
                        if (packetGroup.Contains<ReplyHeroPowerUpPacket>())
                        {
                            if (packetGroup.ReplyPacket<ReplyHeroPowerUpPacket>().Data.SuccessType > 0)
                            {
                                UIPageSystem coverPageSystem = UIPageManager.Instance.GetPageSystem("Cover");
                                if (coverPageSystem != null)
                                {
                                    // The animation page gets, in this order: the hero data, the
                                    // total experience, the success type, the finish callback and
                                    // the list of consumed icons.
                                    ArrayList param = new ArrayList();
                                    HeroInfo heroData = HeroInfoUI.HeroData;
                                    int totalExp = (int)packetGroup.ReplyPacket<ReplyHeroPowerUpPacket>().Data.TotalExp;
                                    int successType = packetGroup.ReplyPacket<ReplyHeroPowerUpPacket>().Data.SuccessType;
                                    param.Add(heroData);
                                    param.Add(totalExp);
                                    param.Add(successType);
                                    param.Add(new System.Action(OnPowerUpAnimationFinish));
                                    param.Add(icons);
                                    coverPageSystem.PlayPageAnimation = true;
                                    coverPageSystem.SwitchPage("PowerUpAnimationPage", "PowerUpAnimationPage", param,
                                        UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_OUT);
                                    // m_packet is assigned right after SwitchPage, and the
                                    // callback passed above reads it when it is invoked.
                                    m_packet = packetGroup.ReplyPacket<ReplyHeroPowerUpPacket>().Data;
                                }
                                else
                                {
                                    // Without a Cover page system the result is applied at once,
                                    // with no animation.
                                    m_packet = packetGroup.ReplyPacket<ReplyHeroPowerUpPacket>().Data;
                                    OnPowerUpAnimationFinish();
                                }
                            }
                            else
                            {
                                Debug.Log("HeroPowerUp failed.");
                                OnForceRelogin();
                            }
                        }
                    };
                    // A time-out, like a failure, sends the player to the relogin page.
                    serverConnection.ConnectionTimeOutHandler = () => { OnForceRelogin(); };
                }
                else
                {
                    Debug.LogError("RequestItemPowerUp error");
                }
            }
        }

        private void OnPowerUpAnimationFinish()
        {
            // Applies the stored reply when one exists and then refreshes the player info page.
            // The gold display is refreshed for the hero's level even when m_packet is null.
            if (m_packet != null)
            {
                UpdateAfterHeroPoweredUp(m_packet.Level, (int)m_packet.TotalExp);
                PlayerInfoPage playerInfoPage = UIPageManager.Instance.GetPage<PlayerInfoPage>();
                if (playerInfoPage != null)
                {
                    playerInfoPage.UpdateInfo();
                }
            }

            if (HeroInfo != null && BagUI != null)
            {
                BagUI.ShowPowerUpGold(HeroInfo.Level);
            }
        }

        /// <summary>
        /// Cancelling leaves the selection and cost as they were.
        /// </summary>
        public void OnNoButtonClicked()
        {
        }

        private void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            // Sets up the confirmation box with a layout height of 680 and confirm/cancel texts.
            // When its content carries a HeroPowerUpContentComponent, it shows the cost from
            // m_RequiredGoldAmount and the selected items.
            if (messageBoxComponent != null)
            {
                messageBoxComponent.SetLayoutHeight(680);
                messageBoxComponent.SetYesButtonText("id_confirm");
                messageBoxComponent.SetNoButtonText("id_cancel");
                GameObject content = messageBoxComponent.GetContentGameObject();
                if (content != null)
                {
                    HeroPowerUpContentComponent powerUpContent = content.GetComponent<HeroPowerUpContentComponent>();
                    if (powerUpContent != null)
                    {
                        powerUpContent.SetContentText("id_hero_power_up_page_confirm_yes_no_content");
                        powerUpContent.SetGoldAmount(m_RequiredGoldAmount.ToString());
                        powerUpContent.SetSelectedItemList(BagUI.MarkItems);
                    }
                }
            }
        }

        private void InitHeroInfoUI()
        {
            ulong guid = 0;
            // PageID holds the hero GUID as decimal text; when it does not parse, HeroInfo is left
            // as it was and UpdateHeroInfoUI skips its work if it is null.
            if (ulong.TryParse(PageID, out guid))
            {
                HeroInfo = BagSystem.Instance.BagInfoObject.GetHeroByGUID(guid);
            }
            UpdateHeroInfoUI();
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            if (BagUI != null)
            {
                // On return to this page the gold text is restarted with true, and the shared back
                // button and title are set again.
                BagUI.StartShowPowerUpGoldText(HeroInfo.Level, true);
            }

            SetOuterButtons();
        }

        protected void OnForceRelogin()
        {
            // Reached from every failed, timed-out or unsuccessful power-up request.
            PageSystem.SwitchPage("ReloginPage");
        }

        private void UpdateHeroInfoUI()
        {
            if (HeroInfo != null)
            {
                // UpdateHeroPowerUpInfo becomes HeroInfoUI's custom update callback, so HeroInfoUI
                // refreshes also redraw the power-up preview; TempLock starts from the hero's
                // stored lock.
                HeroInfoUI.HeroData = HeroInfo;
                HeroInfoUI.TempLock = HeroInfo.IsLock;
                HeroInfoUI.CustomUpdateUICallback = UpdateHeroPowerUpInfo;
            }
        }

        private void OnBagItemClicked(GameObject source, Vector2 pos)
        {
            BagItem bagItem = source.GetComponentInParent<BagItem>();
            // Only sellable items can be toggled. A marked item is unmarked, and an unmarked one
            // is added only while fewer than m_MaxSelectedItemCount are marked, so a ninth pick is
            // ignored but still refreshes and plays the sound.
            if (bagItem != null && bagItem.Data.IsSellable)
            {
                if (BagUI.MarkItems.Contains(bagItem.Data))
                {
                    BagUI.MarkItems.Remove(bagItem.Data);
                }
                else if (BagUI.MarkItems.Count < m_MaxSelectedItemCount)
                {
                    BagUI.MarkItems.Add(bagItem.Data);
                }

                BagUI.UpdateUI();
                UpdateHeroPowerUpInfo();
                AudioManager.Instance.PlaySound(AudioManager.EventType.TagItem, 1.0f);
            }

            // Every clicked bag item, sellable or not, is marked as no longer new.
            if (bagItem != null)
            {
                BagSystem.Instance.SetItemIsOld(bagItem.Data.GUID);
            }
        }

        private void UpdateHeroPowerUpInfo()
        {
            if (BagUI != null)
            {
                // Example: three items for a level-5 hero cost 3 × 5 × 100 = 1500 gold.
                m_RequiredGoldAmount = BagUI.MarkItems.Count * HeroInfo.Level * m_GoldPerLevel;

                if (BagSizeText != null)
                {
                    BagSizeText.text = string.Format("{0}/{1}", BagUI.MarkItems.Count, m_MaxSelectedItemCount);
                }

                m_ExperienceGained = 0;
                for (int i = 0; i < BagUI.MarkItems.Count; i++)
                {
                    UICardItem item = BagUI.MarkItems[i];
                    if (item != null)
                    {
                        // Example: an item of the hero's class with MixValue 40 gives (int)(40 ×
                        // 1.5) = 60 experience, while an item of another class gives 40.
                        m_ExperienceGained += item.ClassTypeObject == HeroInfo.ClassTypeObject ? (int)(item.MixValue * 1.5f) : item.MixValue;
                    }
                }

                UpdatePowerUpHeroInfoUI();
                BagUI.SetItemsBlockByTeamData();
            }
        }

        private void UpdatePowerUpHeroInfoUI()
        {
            // Previews the hero after the pending power-up without changing it. Example: 200
            // current plus 150 gained is 350. If 350 maps to level 12 but MaxLevel is 10, newLevel
            // is 10, and a level-8 hero shows +2.
            int totalExperience = (int)HeroInfo.CurrentExperience + m_ExperienceGained;
            int reachedLevel = HeroInfo.GetLevelByExperience(totalExperience);
            int newLevel = Mathf.Min(HeroInfo.MaxLevel, reachedLevel);
            int levelPlus = Mathf.Max(0, newLevel - HeroInfo.Level);
            // HP and power gains are the stats at newLevel minus the current ally stats, clamped
            // at zero so they never show negative.
            int hpPlus = Mathf.Max(0, HeroInfo.GetHPByLevel(newLevel) - HeroInfo.Property.allyHP);
            float powerPlus = Mathf.Max(0f, HeroInfo.GetPowerByLevel(newLevel) - HeroInfo.Property.allyPower);

            if (LevelPlusText != null)
            {
                LevelPlusText.text = string.Format("+{0}", levelPlus);
            }

            if (HeroInfoUI != null && HeroInfoUI.Level != null)
            {
                HeroInfoUI.Level.text = HeroInfo.Level.ToString();
            }

            if (MaxLevel != null)
            {
                MaxLevel.text = string.Format("/{0}", HeroInfo.MaxLevel.ToString());
            }

            if (HPPlusText != null)
            {
                HPPlusText.text = string.Format("+{0}", hpPlus);
            }

            if (PowerPlusText != null)
            {
                PowerPlusText.text = string.Format("+{0}", powerPlus);
            }

            if (ExperiencePlusText != null)
            {
                // The localized string is used as a format string, with the gained experience
                // placed into {0}.
                string experienceText = SSLocalization.Instance.GetString("id_shared_exp_0");
                experienceText = string.Format(experienceText, m_ExperienceGained.ToString());
                ExperiencePlusText.text = experienceText;
            }

            if (NextExperienceText != null)
            {
                // At the level cap, the cap message replaces the next-level experience text.
                if (HeroInfo.Level == HeroInfo.MaxLevel)
                {
                    NextExperienceText.text = SSLocalization.Instance.GetString("id_heroui_level_reach_level_cap");
                }
                else
                {
                    string nextLevelText = SSLocalization.Instance.GetString("id_shared_nextlevel_0");
                    nextLevelText = string.Format(nextLevelText, HeroInfo.NextLevelExperience.ToString());
                    NextExperienceText.text = nextLevelText;
                }
            }
        }

        private void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_poweruppage");
            }
        }

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                // Pops back to the shown main menu, fading this page out.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }

        private void OnBagItemLongTernPress(GameObject source, Vector2 position)
        {
            // Opens HeroDetailPage for hero items and ItemDetailPage for all others, keyed by the
            // item GUID; the selection is left unchanged.
            BagItem bagItem = source.GetComponentInParent<BagItem>();
            if (bagItem != null)
            {
                UIPageSystem contentPageSystem = UIPageManager.Instance.GetPageSystem("Content");
                if (contentPageSystem != null)
                {
                    string pageName = bagItem.Data.IsHero ? "HeroDetailPage" : "ItemDetailPage";
                    ArrayList param = new ArrayList();
                    param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN);
                    param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                    contentPageSystem.PushPage(pageName, bagItem.Data.GUID.ToString(), false, param, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN
                        , UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                }
            }
        }
    }
}
