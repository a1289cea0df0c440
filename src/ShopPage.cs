/*
 * Runs the shop screen. InitPageContent turns the store content's event list into m_BannerList,
 * keeping linked lottery and soul events only when a matching gacha or unit entry passes its
 * trigger check, and hands the list to BannerWindow with onBannerUpdate as the fill callback. It
 * then creates one dot per banner and sets the ad reward amounts. Update advances the banner on a
 * timer, lights the dot for the current column and swaps each ad's watch button for its cooldown
 * button. Bag expansion and stamina restore go from a yes/no dialog to a server request whose
 * success, retry and message handlers are shared.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace GalriVo.Inverse
{
    public class ShopPage : UIPage
    {
        public VerticalScrollWindow ScrollWindow;

        //Banner
        public HorizontalInfiniteScrollWindow BannerWindow;
        public RectTransform Dots;
        public GameObject NextButton;
        public GameObject PreviousButton;

        //Ads
        [SerializeField]
        public Text m_AdsForSoul;
        [SerializeField]
        public Text m_AdsForGold;

        public Text AdsForSoulAmount;
        public Text AdsForGoldAmount;

        public GameObject AdsForSoulButton;
        public GameObject AdsForGoldButton;

        public Text AdsForSoulCD;
        public Text AdsForGoldCD;

        public GameObject AdsForSoulCDButton;
        public GameObject AdsForGoldCDButton;

        /// <summary>
        /// Seconds of non-dragging time before Update moves to the next banner; the comparison is
        /// strict, so with 5.0 the switch happens on the first frame after more than 5 seconds have
        /// built up.
        /// </summary>
        public float ChangeBannerInSecond = 5.0f;
        
        /// <summary>
        /// Ad slot id passed to AdsManager for availability, cooldown text, reward amount and
        /// ShowAds; the gold slot below uses 2 the same way.
        /// </summary>
        protected readonly int m_AdsForSoulID = 1;
        protected readonly int m_AdsForGoldID = 2;

        protected readonly Color m_EnabledColor = new Color(1.0f, 0.6863f, 0.0f);
        protected readonly Color m_DisabledColor = Color.gray;

        /// <summary>
        /// Counts timeouts for the current server request; each request resets it to 0 and
        /// CanTimeOutRetryDelegate increments it.
        /// </summary>
        private int m_RetryCounter = 0;
        /// <summary>
        /// Number of banners shown (m_BannerList): one dot each, and the arrows when above one.
        /// </summary>
        private int m_BannerCount;
        /// <summary>
        /// Accumulated non-dragging seconds; it is reset only when the banner actually advances, so
        /// with zero or one banner it just keeps growing.
        /// </summary>
        private float BannerTimeCounter;
        /// <summary>
        /// Filled by InitPageContent; the index BannerWindow passes to onBannerUpdate and the
        /// current column used by OnBannerClick both read from it.
        /// </summary>
        private List<StoreEvent> m_BannerList = new List<StoreEvent>();

        /// <summary>
        /// Stamina snapshot taken just before the restore request, so the success dialog can show
        /// how much was restored.
        /// </summary>
        private int m_CurStamina;

        private void Update()
        {
            // Dragging pauses the timer without resetting it; e.g. with 3 banners and 3 seconds
            // already counted before a drag, the banner advances about 2 non-dragging seconds
            // after the drag ends.
            if (!BannerWindow.IsDragging)
            {
                BannerTimeCounter += Time.deltaTime;
                if(BannerTimeCounter > ChangeBannerInSecond)
                {
                    // The reset sits inside this check so the timer restarts only when GoToNext
                    // really runs.
                    if (m_BannerCount > 1)
                    {
                        BannerTimeCounter = 0.0f;
                        BannerWindow.GoToNext();
                    }
                }
            }

            // Every frame, each dot's sprite is reloaded to match the current banner.
            for (int i = 0; i < Dots.childCount; i++)
            {  
                Transform child = Dots.GetChild(i);
                if (child != null)
                {
                    ImageSpriteLoader loader = child.GetComponent<ImageSpriteLoader>();
                    if (loader != null)
                    {
                        // CurrentColumn can run past the banner count in the infinite scroll, so
                        // the modulo maps it back to a dot index; e.g. column 7 with 3 banners
                        // lights dot 1.
                        if (i == BannerWindow.CurrentColumn % m_BannerCount)
                        {
                            loader.SpriteName = SpriteManager.Instance.SHOP_BANNER_DOT_ON;
                        }
                        else
                        {
                            loader.SpriteName = SpriteManager.Instance.SHOP_BANNER_DOT_OFF;
                        }
                        // The sprite is reloaded before SetNativeSize so the image takes the size
                        // of whichever dot sprite was just chosen.
                        loader.LoadImage();
                        loader.Image.SetNativeSize();
                    }
                }
            }

            // The watch button shows only when AdsManager reports the soul ad available and no
            // tutorial is running; otherwise the cooldown button shows, reading a localized
            // loading text during the tutorial and AdsManager's cooldown string otherwise. Each
            // object is null-checked, so either may be left unassigned.
            if (AdsManager.Instance.IsAvailableToShowAds(m_AdsForSoulID) && !UIPageManager.Instance.IsRunningTutorial)
            {
                

                if (AdsForSoulButton != null)
                {
                    AdsForSoulButton.SetActive(true);
                }

                if (AdsForSoulCDButton != null)
                {
                    AdsForSoulCDButton.SetActive(false);
                }
            }
            else
            {
                

                if (AdsForSoulButton != null)
                {
                    AdsForSoulButton.SetActive(false);
                }

                if (AdsForSoulCDButton != null)
                {
                    AdsForSoulCDButton.SetActive(true);
                    if (AdsForSoulCD != null)
                    {
                        if (UIPageManager.Instance.IsRunningTutorial)
                        {
                            AdsForSoulCD.text =  SSLocalization.Instance.GetString("id_shoppage_loading_ads");
                        }
                        else
                        {
                            AdsForSoulCD.text = AdsManager.Instance.GetAdsCDTime(m_AdsForSoulID);
                        }
                    }
                }
            }

            // Same switch as the soul ad, driven by the gold ad slot and its own button, cooldown
            // button and text.
            if (AdsManager.Instance.IsAvailableToShowAds(m_AdsForGoldID) && !UIPageManager.Instance.IsRunningTutorial)
            {
                if (AdsForGoldButton != null)
                {
                    AdsForGoldButton.SetActive(true);
                }

                if (AdsForGoldCDButton != null)
                {
                    AdsForGoldCDButton.SetActive(false);
                }
            }
            else
            {
                if (AdsForGoldButton != null)
                {
                    AdsForGoldButton.SetActive(false);
                }

                if (AdsForGoldCDButton != null)
                {
                    AdsForGoldCDButton.SetActive(true);
                    if (AdsForGoldCD != null)
                    {
                        if (UIPageManager.Instance.IsRunningTutorial)
                        {
                            AdsForGoldCD.text = SSLocalization.Instance.GetString("id_shoppage_loading_ads");
                        }
                        else
                        {
                            AdsForGoldCD.text = AdsManager.Instance.GetAdsCDTime(m_AdsForGoldID);
                        }
                    }
                }
            }
        }

     

        /// <summary>
        /// The base call runs first, then the banners, dots, arrows, ad amounts and outer menu
        /// buttons are set up in that order; the dots and arrows depend on the banner list built
        /// just before them.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            var storeContent = ContentManager.Instance.GetStoreContent();

            //Banner
            if (BannerWindow != null)
            {
                // With no store content or no event list, nothing is added, but BannerWindow is
                // still initialized with m_BannerList as it stands.
                if (storeContent != null && storeContent.eventList != null)
                {
                    foreach (var storeEvent in storeContent.eventList)
                    {
                        // Events without a link are always shown. Linked Iap and Crystal events
                        // are always shown; Lottery and Soul events are shown only if a gacha or
                        // unit entry with id equal to linkID passes CheckStoreTrigger, and the
                        // inner break adds the event at most once. Any other link type is not
                        // added.
                        if (storeEvent.isLinkItem)
                        {
                            switch (storeEvent.linkType)
                            {
                                case StoreEvent.Type.Iap:
                                    m_BannerList.Add(storeEvent);
                                    break;
                                case StoreEvent.Type.Lottery://Gacha
                                    {
                                        foreach (var storeGachaData in storeContent.gachaList)
                                        {
                                            if (storeGachaData.id == storeEvent.linkID && UIUtility.CheckStoreTrigger(storeGachaData.trigger))
                                            {
                                                m_BannerList.Add(storeEvent);
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                case StoreEvent.Type.Soul://SoulExchanger
                                    {
                                        foreach (var storeUnitData in storeContent.unitList)
                                        {
                                            if (storeUnitData.id == storeEvent.linkID && UIUtility.CheckStoreTrigger(storeUnitData.trigger))
                                            {
                                                m_BannerList.Add(storeEvent);
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                case StoreEvent.Type.Crystal:
                                    m_BannerList.Add(storeEvent);
                                    break;
                            }
                        }
                        else
                        {
                            m_BannerList.Add(storeEvent);
                        }
                    }
                }

                // onBannerUpdate is the callback BannerWindow uses to fill a banner object for a
                // list index.
                BannerWindow.Init(m_BannerList, onBannerUpdate);
            }

            if (Dots != null)
            {
                // m_BannerCount is set only here and drives the arrows, the auto-advance check and
                // the dot modulo in Update.
                m_BannerCount = m_BannerList.Count;
                for (int i = 0; i < m_BannerList.Count; i++)
                {
                    // Every dot starts with the off sprite; Update switches the current one on
                    // each frame.
                    var loader = ImageSpriteLoader.CreateImageSpriteLader(SpriteManager.Instance.SHOP_BANNER_DOT_OFF);
                    loader.transform.SetParent(Dots);
                    loader.transform.localScale = Vector3.one;
                    loader.Image.SetNativeSize();
                    // The LayoutElement's minimum size is taken from the sprite rect so the Dots
                    // layout group cannot shrink a dot below its native sprite size.
                    var tmp = loader.gameObject.AddComponent<LayoutElement>();
                    tmp.minWidth = loader.Image.sprite.rect.width;
                    tmp.minHeight = loader.Image.sprite.rect.height;
                }
            }

            if (NextButton != null)
            {
                // Both arrows show only when there are at least two banners to move between.
                NextButton.SetActive(m_BannerCount > 1);
            }

            if (PreviousButton != null)
            {
                PreviousButton.SetActive(m_BannerCount > 1);
            }

            //Ads
            if (AdsForSoulAmount != null)
            {
                // Reward amounts are read once here, unlike the cooldown texts, which Update
                // refreshes every frame.
                AdsForSoulAmount.text = AdsManager.Instance.GetAdsSoulAmount(m_AdsForSoulID).ToString();
            }

            if (AdsForGoldAmount != null)
            {
                AdsForGoldAmount.text = AdsManager.Instance.GetAdsGoldAmount(m_AdsForGoldID).ToString();
            }

            SetOuterButtons();
        }

        /// <summary>
        /// When this page comes back to the front, the shared menu buttons, back button and title
        /// are set again for the shop.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        /// <summary>
        /// Switches to MapPage instead of popping the page stack; the back sound plays even when
        /// PageSystem is null.
        /// </summary>
        private void OnBackButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage("MapPage", "MapPage", UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        /// <summary>
        /// Applies only when PageSystem is a ContentPageSystem. The main menu buttons are reset
        /// first, and then the back button and title are switched on with the shop title id.
        /// </summary>
        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);

                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_shoppage");
            }
        }

        /// <summary>
        /// Adds the generic click sound after the base push.
        /// </summary>
        public override void PushPage(string PageID)
        {
            base.PushPage(PageID);
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }

        #region ButtonFunction
        /// <summary>
        /// Each shop button pushes its page with the fade-in and fade-out animator states; the
        /// click sound plays whether or not a PageSystem exists.
        /// </summary>
        public void OnIAPShopClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("IAPShopPage", "IAPShopPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }


        public void OnGachaClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("SpinTypePage", "SpinTypePage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }

        public void OnSoulExchangeClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("SoulExchangePage", "SoulExchangePage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }

        public void OnCrystalExchangeClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage("CrystalExchangePage", "CrystalExchangePage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
        }

        /// <summary>
        /// At the bag limit only an error dialog is shown. Otherwise the confirm text is formatted
        /// with the current maximum, that maximum plus 5 and 1; e.g. MaxItemCount 40 gives "40",
        /// "45" and 1. Yes leads to OnExtendBagYes.
        /// </summary>
        public void OnExtendBagClick()
        {
            if (BagSystem.Instance.BagInfoObject.IsReachedBagLimitSize)
            {
                UIUtility.ShowOKPage("id_expand_bag_reached_max_size_title", "id_expand_bag_reached_max_size_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else
            {
                string extendWord = string.Format(SSLocalization.Instance.GetString("id_shop_page_expand_bag_confirm_yes_no_content"), BagSystem.Instance.BagInfoObject.MaxItemCount.ToString(), (BagSystem.Instance.BagInfoObject.MaxItemCount + 5).ToString(), 1);
                UIUtility.ShowYesNoPage("id_shop_page_expand_bag_confirm_yes_no_title", extendWord, string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnExtendBagYes, OnNo);
            }
        }

        public void OnRestoreStaminaClick()
        {
            UIUtility.ShowYesNoPage("id_shop_page_restore_stamina_confirm_yes_no_title", "id_shop_page_restore_stamina_confirm_yes_no_content", string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnRestoreStaminaYes, OnNo);
        }

        public void OnAdsForSoulClick()
        {
            AdsManager.Instance.ShowAds(m_AdsForSoulID);
        }

        public void OnAdsForGoldClick()
        {
            AdsManager.Instance.ShowAds(m_AdsForGoldID);
        }
        #endregion

        #region UIUtility.ShowYesNoPage Function
        /// <summary>
        /// If no connection is created, nothing else happens. The retry counter is reset so earlier
        /// timeouts do not count against this request. Every handler but the retry heading is
        /// shared with the stamina request.
        /// </summary>
        public void OnExtendBagYes()
        {
            var connection = ServerConnection.CreateServerConnectionUI(new RequestBagExpend(), null);
            if (connection != null)
            {
                m_RetryCounter = 0;
                connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                connection.ConnectionFailedHandler = ConnectionFailedDelegate;
                connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateExpandBag;
                connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
            }
        }

        public void OnRestoreStaminaYes()
        {
            // The snapshot must be taken before the request so the reply can be compared against
            // it.
            m_CurStamina = PlayerSystem.Instance.Stamina;
            var connection = ServerConnection.CreateServerConnectionUI(new RequestStaminaRecover(), null);
            if (connection != null)
            {
                m_RetryCounter = 0;
                connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                connection.ConnectionFailedHandler = ConnectionFailedDelegate;
                connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateRestoreStamina;
                connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
            }
        }

        /// <summary>
        /// Serves both requests and chooses the dialog by the packet types in the reply. The two
        /// checks are independent, so a reply holding both packets shows both dialogs. The stamina
        /// amount is the current stamina minus the snapshot; e.g. 12 before and 60 after shows
        /// "48".
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyBagExpend>())
                {
                    UIUtility.ShowOKPage("id_shop_page_expand_bag_feedback_ok_title", "id_shop_page_expand_bag_feedback_ok_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
                }
                if (group.Contains<NotifyStaminaUpdatePacket>())
                {
                    UIUtility.ShowOKPage("id_restore_stamina_success_title", "id_restore_stamina_success", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, (PlayerSystem.Instance.Stamina - m_CurStamina).ToString());
                }
            }
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        /// <summary>
        /// Failure retries are allowed only for error ids of zero or below; any positive id is not
        /// retried.
        /// </summary>
        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            return errorID <= 0;
        }

        /// <summary>
        /// The counter rises before the check, so the first and second timeouts retry (1 and 2 are
        /// below 3) and the third returns false.
        /// </summary>
        private bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter++;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        /// <summary>
        /// Only the dialog heading is replaced with a request-specific localization id; the other
        /// message box options are left as they are.
        /// </summary>
        private void UpdateRetryConnectionMessageDelegateExpandBag(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_shop_page_retry_connection_expand_bag_title";
        }

        private void UpdateRetryConnectionMessageDelegateRestoreStamina(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_shop_page_retry_connection_restore_stamina_title";
        }

        public void OnNo()
        {
        }
        #endregion

        #region Banner
        /// <summary>
        /// Loads the banner image for the event at this index into the object's Image. Linked
        /// events get a Button, added if missing, with no visual transition. Listeners are cleared
        /// before OnBannerClick is added, so filling the same object again never stacks listeners.
        /// Unlinked events lose their listeners and have the button disabled, so an object that
        /// showed a linked banner before no longer responds.
        /// </summary>
        private void onBannerUpdate(int index, GameObject obj)
        {
            StoreEvent data = m_BannerList[index];
            var pictureName = ContentManager.Instance.GetImageName(data.image);

            var image = obj.GetComponent<Image>();
            if (image != null)
            {
                ContentResLoadManager.Instance.LoadImage(pictureName, image);
            }

            if (data.isLinkItem)
            {
                var button = obj.GetComponent<Button>();
                if (button == null)
                {
                    button = obj.AddComponent<Button>();
                }

                if (button != null)
                {
                    button.enabled = true;
                    button.transition = Selectable.Transition.None;
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(OnBannerClick);
                }
            }
            else
            {
                var button = obj.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                    button.enabled = false;
                }
            }
        }

        /// <summary>
        /// The click carries no index, so the event is read from BannerWindow's current column. Iap
        /// and Lottery push their pages directly without a sound, while Soul and Crystal go through
        /// the button handlers, which also play the click sound.
        /// </summary>
        private void OnBannerClick()
        {
            StoreEvent currentData = m_BannerList[BannerWindow.CurrentColumn];
            if (currentData != null)
            {
                switch (currentData.linkType)
                {
                    case StoreEvent.Type.Iap:
                        if (PageSystem != null)
                        {
                            PageSystem.PushPage("IAPShopPage", "IAPShopPage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                        }
                        break;
                    case StoreEvent.Type.Lottery:
                        if (PageSystem != null)
                        {
                            PageSystem.PushPage("SpinTypePage", "SpinTypePage", false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                        }
                        break;
                    case StoreEvent.Type.Soul:
                        OnSoulExchangeClick();
                        break;
                    case StoreEvent.Type.Crystal:
                        OnCrystalExchangeClick();
                        break;
                }
            }
        }
        #endregion

    }

}
