/*
 * Lists the store's unit entries that pass their trigger check and that the player does not
 * already own as a hero, and lets the player buy one or open its detail page. InitPageContent
 * starts one content loader per store unit and a coroutine that waits until every loader has
 * called back, then rebuilds the list. Clicking an item stores it in m_ExchangeItem and opens a
 * yes/no dialog; confirming sends a store-buy request whose reply shows the result and reruns the
 * same load-and-rebuild cycle, so a unit bought as a hero drops out of the list.
 */
using System.Collections;

using UnityEngine;

namespace GalriVo.Inverse
{
    public class SoulExchangePage : UIPage
    {
        public VerticalScrollWindow ScrollWindow;
        public GameObject ItemTemplate;

        /// <summary>
        /// Number of unit loaders started whose callback has not yet fired; it is raised before
        /// each CreateLoader call and lowered inside the callback, so zero means everything
        /// requested has arrived.
        /// </summary>
        private int m_LoadingCount;

        /// <summary>
        /// Item picked in the confirmation dialog; OnExchange and its success callback both read it
        /// after the dialog closes.
        /// </summary>
        private SoulExchangeItem m_ExchangeItem;

        public SoulExchangePage()
        {
        }

        /// <summary>
        /// True once every loader started by LoadSummonerContents has reported back.
        /// </summary>
        bool IsReady {
            get {
                return 0 == m_LoadingCount;
            }
        }

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // The header is reset both here and in ReActivePage so the title and back button are
            // restored whenever this page comes back to the front.
            SetOuterButtons();
            LoadSummonerContents();
        }
        
        /// <summary>
        /// Also rerun after a successful exchange, so the counter may be raised again while a
        /// previous wait is still running.
        /// </summary>
        void LoadSummonerContents()
        {
            StoreContent store = ContentManager.Instance.GetStoreContent();
            if (store != null) {
                foreach (StoreUnitData data in store.unitList) {
                    m_LoadingCount++;
                    UnitContentLoader.CreateLoader(data.id, (object content) => {
                        m_LoadingCount--;
                    });
                }
                // Started even when unitList is empty; the count is then zero, the loop in
                // WaitForLoading exits at once and the list is still rebuilt.
                StartCoroutine(WaitForLoading());
            }
        }

        IEnumerator WaitForLoading()
        {
            // Passing the comparison rather than true means no loading page is shown when nothing
            // is pending.
            UIUtility.ShowLoadingPage(m_LoadingCount > 0);
            while (m_LoadingCount > 0) {
                yield return null;
            }
            UIUtility.ShowLoadingPage(false);
            UpdateSummoners();
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        private void OnSoulExchangeClicked(SoulExchangeItem item)
        {
            m_ExchangeItem = item;
            // The localized template receives the item name as argument 0 and the displayed cost
            // text as argument 1.
            string contet_string = string.Format(SSLocalization.Instance.GetString("id_soul_exchange_confirm_yes_no_content"), item.ItemName, item.Cost.text);
            UIUtility.ShowYesNoPage("id_soul_exchange_confirm_yes_no_title", contet_string, string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnExchange, OnCancel);
        }

        private void OnExchange()
        {
            // A full bag stops the exchange before any request is sent and before the dialog page
            // is popped below.
            if (BagSystem.Instance.IsBagFull())
            {
                UIUtility.ShowOKPage("id_mail_box_page_inventory_full_ok_title", "id_mail_box_page_inventory_full_ok_content");
                return;
            }

            if (null != m_ExchangeItem && m_ExchangeItem.Data != null)
            {
                int retry_count = 0;
                // ItemIndex is the entry's position in the full store unitList, not its position
                // among the displayed items.
                RequestStoreBuy packet = new RequestStoreBuy(m_ExchangeItem.ItemIndex, (uint)m_ExchangeItem.Data.id);
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(packet);
                if (connection != null)
                {
                    connection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) => {
                        // The result is shown and the list rebuilt only when the reply includes
                        // added bag items; other successful replies change nothing on this page.
                        if (packetGroup.Contains<ReplyBagAddItemsPacket>()) {
                            ShowExchangedResult(m_ExchangeItem.Data.id);
                            LoadSummonerContents();
                        }
                    };

                    connection.ConnectionFailedHandler = (int errorID, string errorMessage) => {
                    };

                    connection.ConnectionTimeOutHandler = () => {
                    };

                    connection.CanConnectionFailedRetryHandler = (int errorID) => {
                        // Post-increment: the counter is checked at 0, 1 and 2 before it reaches
                        // 3, so a failed request is retried three times and the fourth failure is
                        // final.
                        return retry_count++ < 3;
                    };

                    connection.CanTimeOutRetryHandler = () => {
                        // Timeouts are retried without limit.
                        return true;
                    };
                }
                else
                {
                    Debug.LogError("RequestStoreBuy error");
                }
            }

            // Closes the confirmation dialog once the request has been set up; it does not wait
            // for the reply.
            UIPageSystem cover_page = UIPageManager.Instance.GetPageSystem("Cover");
            cover_page.PopPage();
        }

        private void OnCancel()
        {
            UIPageSystem cover_page = UIPageManager.Instance.GetPageSystem("Cover");
            cover_page.PopPage();
        }

        private void OnHeroDetailClicked(SoulExchangeItem item)
        {
            UIPageSystem content_page = UIPageManager.Instance.GetPageSystem("Content");
            if (content_page != null)
            {
                UnitInfo unit_info = null;
                string page_name = string.Empty;
                // Item units open the item detail page with a MaterialInfo; all other units open
                // the hero detail page with a HeroInfo.
                if (UnitInfo.IsItem(item.Unit))
                {
                    unit_info = new MaterialInfo();
                    page_name = "ItemDetailPage";
                }
                else
                {
                    unit_info = new HeroInfo();
                    HeroInfo info_object = unit_info as HeroInfo;
                    info_object.UnlockAbilityIndex = 0;
                    page_name = "HeroDetailPage";
                }

                unit_info.ItemID = (uint)item.Unit.baseContent.id;
                // The detail page is always shown at level 1, since the player does not own this
                // unit yet.
                unit_info.Level = 1;

                // The pushed page receives a positional list: the unit info, then the fade-in and
                // fade-out animator states.
                ArrayList param = new ArrayList();
                param.Add(unit_info);
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN);
                param.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                content_page.PushPage(page_name, item.Unit.baseContent.name, false, param, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            }
            // Called whether or not the Content page system was found.
            PopLastPage();
        }

        private void OnBackButtonClick()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f, false, false);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem ps = PageSystem as ContentPageSystem;
            if (null != ps)
            {
                ps.ResetMainMenuButtons();
                ps.BackButton.SetActive(true);
                ps.Title.SetActive(true);
                ps.SetTitleLocalizationID("id_title_soulexchange");
            }
        }


        private void UpdateSummoners()
        {
            ClearItems();
            StoreContent store = ContentManager.Instance.GetStoreContent();
            if (store != null) {
                // An index loop is used because i is stored as ItemIndex for the buy request; for
                // example, if entry 0 is skipped as already owned, the item for entry 1 still
                // carries index 1.
                for (int i = 0; i < store.unitList.Count; ++i) {
                    StoreUnitData data = store.unitList[i];
                    bool has = false;
                    // An entry is hidden when its id matches the ItemID of any hero in the bag;
                    // with no bag data loaded, nothing is hidden.
                    if (BagSystem.Instance.BagInfoObject != null && BagSystem.Instance.BagInfoObject.HeroList != null) {
                        foreach (HeroInfo info in BagSystem.Instance.BagInfoObject.HeroList) {
                            if (data.id == info.ItemID) {
                                has = true;
                                break;
                            }
                        }
                    }

                    if (has) {
                        continue;
                    }

                    if (UIUtility.CheckStoreTrigger(data.trigger)) {
                        GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(ItemTemplate);
                        SoulExchangeItem exchangeItem = itemObject.GetComponent<SoulExchangeItem>();
                        if (null != exchangeItem) {
                            exchangeItem.Data = data;
                            exchangeItem.ItemIndex = i;
                        }
                        exchangeItem.OnSoulExchangeClicked = OnSoulExchangeClicked;
                        exchangeItem.OnHeroDetailClicked = OnHeroDetailClicked;
                        // Items go under the scroll window's first child, the same container that
                        // ClearItems empties.
                        itemObject.transform.SetParent(ScrollWindow.transform.GetChild(0), false);
                    }
                }
            }
        }

        protected void ShowExchangedResult(int heroID)
        {
            // The collection entry and new-hero page are shown only the first time a hero-type
            // unit is gained; every other case shows the generic feedback dialog instead.
            if (UnitInfo.IsHeroEnemy(m_ExchangeItem.Unit) && !BagSystem.Instance.ContainsInCollection(heroID))
            {
                BagSystem.Instance.AddIntoCollection(heroID);
                UnitContent content = ContentManager.Instance.GetUnitContent(heroID);
                // If the unit content is missing or is not hero-type, the hero is still added to
                // the collection but no page is shown.
                if (content != null && UnitInfo.IsHeroEnemy(content))
                {
                    UIPageSystem cover = UIPageManager.Instance.GetPageSystem("Cover");
                    if (null != cover) {
                        ArrayList pageParam = new ArrayList(2);
                        pageParam.Add(heroID);
                        cover.PushPage("ShowNewHeroPage", "ShowNewHeroPage", true, pageParam);
                    }
                }
            }
            else
            {
                UIUtility.ShowOKPage("id_soul_exchange_feedback_ok_title", "id_soul_exchange_feedback_ok_content");
            }
        }

        protected void ClearItems()
        {
            if (null != ScrollWindow && null != ScrollWindow.transform.GetChild(0)) {
                Transform content = ScrollWindow.transform.GetChild(0);
                for (int i = 0; i < content.childCount; ++i) {
                    Transform child = content.GetChild(i);
                    Destroy(child.gameObject);
                }
                // Unity's Destroy takes effect at the end of the frame, so detaching makes the
                // container empty at once, before UpdateSummoners parents new items into it.
                content.transform.DetachChildren();
            }
        }
    }
}
