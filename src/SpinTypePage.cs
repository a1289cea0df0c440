/*
 * Shows one gacha button for each store gacha entry that passes its trigger check, and runs a hero
 * summon for the button the player confirms. OnSummonHero resolves the clicked id into m_GachaData
 * and opens a yes/no dialog; OnSummonHeroYes validates that entry and sends a roll request with
 * this page's handlers attached. A reply that adds bag items waits for the bag system to become
 * ready and then opens the SpinHero page with the first new hero; a reply marking a duplicate
 * opens the same page with the rolled id and the soul amount. m_GachaData and m_Soul carry state
 * from the confirmation, through the reply, to the page switch.
 */
using System.Collections;

using UnityEngine;

namespace GalriVo.Inverse
{
    public class SpinTypePage : UIPage
    {
        public VerticalScrollWindow ScrollWindow;
        /// <summary>
        /// Counts timeout retries for the current request; it is reset each time a request is sent.
        /// </summary>
        private int m_RetryCounter;
        private StoreGachaData m_GachaData;
        /// <summary>
        /// Soul amount from a duplicate roll, passed to the SpinHero page; it stays 0 for a roll
        /// that adds a new item.
        /// </summary>
        protected int m_Soul;


        public SpinTypePage()
        {
        }

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            SetOuterButtons();

            if(ScrollWindow != null)
            {
                StoreContent store = ContentManager.Instance.GetStoreContent();
                if (store != null)
                {
                    // Items are created only for entries that pass the trigger check, matching the
                    // lookup in OnSummonHero.
                    foreach (StoreGachaData data in store.gachaList)
                    {
                        if (UIUtility.CheckStoreTrigger(data.trigger))
                        {
                        
                            GameObject item = ScrollWindow.CreateItem();
                            if (item != null)
                            {
                                GachaItem gacha_item = item.GetComponent<GachaItem>();
                                if (gacha_item != null)
                                {
                                    gacha_item.Data = data;
                                    gacha_item.Init();
                                    gacha_item.OnGachaButtonClick = OnSummonHero;
                                }
                            }
                        }
                    }
                }
                // Recomputes the content size after all items are added so scrolling covers the
                // full list.
                ScrollWindow.UpdateContentRectSize();
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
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
                ps.SetTitleLocalizationID("id_title_summonheropage");
            }
        }


        public void OnSummonHero(int GachaID)
        {
            m_GachaData = null;
            StoreContent store = ContentManager.Instance.GetStoreContent();
            if (store != null)
            {
                // The loop does not stop at a match, so if several valid entries share the id, the
                // last one wins; if none matches, m_GachaData stays null and confirming does
                // nothing.
                foreach (StoreGachaData data in store.gachaList)
                {
                    if(UIUtility.CheckStoreTrigger(data.trigger) && data.id == GachaID)
                    {
                        m_GachaData = data;
                    }   
                }
            }

            // The dialog opens even when no entry matched.
            UIUtility.ShowYesNoPage("id_spin_type_page_summon_hero_confirm_yes_no_title", "id_spin_type_page_summon_hero_confirm_yes_no_content", string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnSummonHeroYes, OnNo);
        }

        public void OnNo()
        {
            // Clears the pending choice so a later confirmation cannot roll the cancelled entry.
            m_GachaData = null;
        }

        public void OnSummonHeroYes()
        {
            if(m_GachaData != null)
            {
                try
                {
                    // Reset before each request so a soul amount from an earlier duplicate is not
                    // passed on.
                    m_Soul = 0;
                    // Validation failures are reported through VerifyGachaConditionException,
                    // caught below, and in that case no request is created.
                    StoreSystem.Instance.CheckGachaValidation(m_GachaData);
                    ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestStoreRollCharacter { GachaID = (uint)m_GachaData.id });
                    if (connection != null)
                    {
                        m_RetryCounter = 0;
                        connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                        connection.ConnectionFailedHandler = ConnectionFailedDelegate;
                        connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                        connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                        connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                        connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateSummonHero;
                        connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
                    }
                }
                catch(StoreSystem.VerifyGachaConditionException e)
                {
                    UIUtility.ShowOKPage("id_error", e.ToString(), null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
            }
        }

        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if(group.Contains<ReplyBagAddItemsPacket>())
                {
                    ReplyBagAddItemsPacket packet = group.ReplyPacket<ReplyBagAddItemsPacket>();
                    // An empty item list means no new hero to show from this part of the reply.
                    if(packet.Data.ItemList.Count > 0)
                    {
                        StartCoroutine(WaitForBag(packet));
                    }
                }
                if(group.Contains<ReplyGachaResultPacket>())
                {
                    ReplyGachaResultPacket packet = group.ReplyPacket<ReplyGachaResultPacket>();
                    // A duplicate opens SpinHero with a HeroInfo that has only ItemID set, since
                    // there is no bag entry to look up.
                    if(packet.Data.IsDuplicate)
                    {
                        HeroInfo hero_info = new HeroInfo();
                        if(hero_info != null)
                        {
                            hero_info.ItemID = packet.Data.ItemID;
                            m_Soul = (int)packet.Data.Soul;
                            SwitchToSpinHeroPage(hero_info);
                            Debug.Log("Duplicated hero!!!!!!!!!!!!!!! ID: " + packet.Data.ItemID);
                        }
                    }
                }
            }
        }

        IEnumerator WaitForBag(ReplyBagAddItemsPacket packet)
        {
            // The reply may arrive before the bag system has finished updating, so the hero lookup
            // waits until it reports ready.
            while (!BagSystem.Instance.IsReady)
            {
                yield return null;
            }

            // Only the first added item is shown; its GUID is used to find the matching hero in
            // the bag.
            BagItemSchema item = packet.Data.ItemList[0];
            HeroInfo info = BagSystem.Instance.BagInfoObject.GetHeroByGUID(item.GUID);
            if (info != null)
            {
                SwitchToSpinHeroPage(info);
            }
        }

        protected void SwitchToSpinHeroPage(HeroInfo info)
        {
            if (info != null)
            {
                UIPageSystem cover_page = UIPageManager.Instance.GetPageSystem("Cover");
                if (null != cover_page)
                {
                    // The SpinHero page receives a positional list: the hero info, the gacha
                    // entry, then the soul amount.
                    ArrayList param = new ArrayList();
                    param.Add(info);
                    param.Add(m_GachaData);
                    param.Add(m_Soul);
                    cover_page.PlayPageAnimation = true;
                    cover_page.SwitchPage("SpinHero", "SpinHero", param, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_OUT);
                }
            }
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Only non-positive error ids are retried; any positive server error ends the request.
            return errorID <= 0;
        }

        private bool CanTimeOutRetryDelegate()
        {
            // Pre-increment: the check sees 1 and 2 as true and 3 as false, so a request gets two
            // timeout retries.
            ++m_RetryCounter;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        private void UpdateRetryConnectionMessageDelegateSummonHero(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            // Only the heading of the retry dialog is changed; the other message box options are
            // kept.
            messageboxOption.heading = "id_spin_type_retry_connection_title";
        }
    }
}
