/*
 * Shows one mail's title, text and attached rewards, and handles claiming and deleting it through
 * server requests. Init turns the mail's gold, soul, crystal, heroes, materials and equipment into
 * card items and creates a view for each. A mail with no attachments is claimed at once. Claiming
 * checks bag space and duplicate heroes, then sends a read request. Its success callback marks the
 * mail read and walks the items, showing a new-hero page for each hero not yet collected, before a
 * final reward dialog clears the item list. Delete sends a delete request whose success removes
 * the mail and closes the page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MailPage : UIPage
    {        
        private MailInfo m_Info;

        /// <summary>
        /// Setting Info refreshes the title and body at once. During Init the item list is still
        /// empty at that point, so only the text changes; the item views come from the later
        /// explicit refresh.
        /// </summary>
        public MailInfo Info
        {
            get
            {
                return m_Info;
            }
            set
            {
                m_Info = value;
                UpdateMailContent();
            }
        }

        public Text MailTitle;

        public Text MailContent;

        public Scrollbar Scrollbar;

        public VerticalScrollWindow ScrollWindow;

        public GameObject ItemList;

        public GameObject ItemTemplate;

        public Button BtnReceive;

        public Button BtnDelete;

        /// <summary>
        /// Card items built from the mail's attachments in a fixed order: gold, soul, crystal, then
        /// heroes, materials and equipment. Item views are created from this list, the new-hero
        /// walk indexes into it, and OnClaimOK empties it after a claim.
        /// </summary>
        private List<UICardItem> m_Items = new List<UICardItem>();

        /// <summary>
        /// Counts timeouts for the current request. It is reset to zero whenever a read or delete
        /// request is created, and read by CanTimeOutRetryDelegate.
        /// </summary>
        private int m_RetryCounter = 0;

        /// <summary>
        /// Index where the new-hero walk resumes when the shown ShowNewHeroPage reports a button
        /// click; it is set to one past the hero just shown.
        /// </summary>
        private int m_NextNewHeroEffectIndex;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // Only the first content entry is used, and an entry that is not a MailInfo becomes
            // null through the as cast.
            if (pageContent.Count > 0)
            {
                Info = pageContent[0] as MailInfo;
            }

            // Each currency becomes a single card only when its amount is positive, so a mail with
            // Gold 0 adds no gold card. Amounts are cast to Int32.
            if (Info.Gold > 0)
            {
                UICardItem item = new UICardItem();
                item.Type = UICardItem.CardItemType.Gold;
                item.Amount = (Int32)Info.Gold;

                m_Items.Add(item);
            }

            if (Info.Soul > 0)
            {
                UICardItem item = new UICardItem();
                item.Type = UICardItem.CardItemType.Soul;
                item.Amount = (Int32)Info.Soul;

                m_Items.Add(item);
            }

            if (Info.Crystal > 0)
            {
                UICardItem item = new UICardItem();
                item.Type = UICardItem.CardItemType.Crystal;
                item.Amount = (Int32)Info.Crystal;

                m_Items.Add(item);
            }

            // Each hero, material and equipment entry gets its own card, in list order, after the
            // currencies.
            foreach (HeroInfo hero in m_Info.HeroList)
            {
                UICardItem item = new UICardItem();
                item.HeroInfo = hero;
                item.Type = UICardItem.CardItemType.Hero;
                m_Items.Add(item);
            }

            foreach (MaterialInfo mat in m_Info.MaterialList)
            {
                UICardItem item = new UICardItem();
                item.MatInfo = mat;
                item.Type = UICardItem.CardItemType.Material;
                m_Items.Add(item);
            }

            foreach (EquipmentInfo equipInfo in m_Info.EquipmentList)
            {
                UICardItem item = new UICardItem();
                item.EquipInfo = equipInfo;
                item.Type = UICardItem.CardItemType.Equipment;
                m_Items.Add(item);
            }

            // Builds the item views now that m_Items is filled.
            UpdateMailContent();

            SetOuterButtons();

            // Unread mail shows only the receive button, and read mail shows only the delete
            // button.
            if (m_Info != null)
            {
                if (BtnReceive != null)
                {
                    BtnReceive.gameObject.SetActive(!m_Info.IsRead);
                }

                if (BtnDelete != null)
                {
                    BtnDelete.gameObject.SetActive(m_Info.IsRead);
                }
            }

            // A mail with no attachments has nothing to receive, so OnOKClick runs straight away.
            // If the mail is unread this sends the read request, and the receive button is hidden
            // either way.
            if (m_Items.Count == 0)
            {
                OnOKClick();

                if (BtnReceive != null)
                {
                    BtnReceive.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Success handler shared by the read and delete requests. The reply's tag decides which
        /// branch runs, and a reply group without a ReplyMailSpecifyPacket is ignored.
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null && group.Contains<ReplyMailSpecifyPacket>())
            {
                ReplyMailSpecifyPacket packet = group.ReplyPacket<ReplyMailSpecifyPacket>();
                // This tag answers the read request: the mail is marked read and the player info
                // page is refreshed if it exists. Then either the item reveal starts or, with no
                // items, the delete button is shown.
                if (packet.Data.Tag == 1809u)
                {
                    m_Info.SetRead();
                    PlayerInfoPage playerInfoPage = UIPageManager.Instance.GetPage<PlayerInfoPage>();
                    if (null != playerInfoPage)
                        playerInfoPage.UpdateInfo();

                    if (m_Items.Count > 0)
                    {
                        // Starts the reveal at the first item. The walk ends in the claim dialog,
                        // whose OnClaimOK clears the items and swaps the buttons.
                        ShowNextNewHeroEffect(0);
                    }
                    else
                    {
                        if (BtnDelete != null)
                        {
                            BtnDelete.gameObject.SetActive(m_Info.IsRead);
                        }
                    }
                }
                else if (packet.Data.Tag == 1810u)
                {
                    // This tag answers the delete request: the mail is removed from MailSystem and
                    // the page closes.
                    MailSystem.Instance.DeleteMail(m_Info);
                    PopLastPage();
                }
            }
        }

        /// <summary>
        /// Walks m_Items from index, recursing past every item that is not a hero or is a hero
        /// already collected. For a new hero it adds the hero to the collection, pushes
        /// ShowNewHeroPage on the Cover page system and returns; that page's button callback
        /// continues at the next index. Once index reaches Count the claim dialog is shown. Example
        /// with items [Gold, new hero, Material]: index 0 recurses to 1, which shows the hero page;
        /// the click resumes at 2, which recurses to 3 and shows the dialog.
        /// </summary>
        private void ShowNextNewHeroEffect(Int32 index)
        {
            if (m_Items.Count > index)
            {
                UICardItem item = m_Items[index];

                if (item.IsHero && !BagSystem.Instance.ContainsInCollection((Int32)item.ItemID))
                {
                    BagSystem.Instance.AddIntoCollection((Int32)item.ItemID);

                    UIPageSystem coverSystem = UIPageManager.Instance.GetPageSystem("Cover");
                    if (null != coverSystem)
                    {
                        // The new-hero page receives the hero id and the callback that resumes
                        // this walk.
                        ArrayList extraParams = new ArrayList(2);
                        extraParams.Add((Int32)item.ItemID);
                        extraParams.Add(new ShowNewHeroPage.OnButtonClickedDelegate(OnNewHeroPageButtonClicked));

                        m_NextNewHeroEffectIndex = index + 1;

                        coverSystem.EnableQueuedTask = true;
                        coverSystem.PushPage("ShowNewHeroPage", index.ToString(), true, extraParams);
                        coverSystem.EnableQueuedTask = false;
                    }
                }
                else
                {
                    ShowNextNewHeroEffect(++index);
                }
            }
            else
            {
                // Reached when index has passed the last item; OnClaimOK is the callback given to
                // this dialog.
                UIUtility.ShowOKPage(
                "id_mail_page_read_ok_item_claim_title",
                "id_mail_page_read_ok_item_claim_content",
                OnClaimOK,
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
            }
        }

        private void OnNewHeroPageButtonClicked()
        {
            ShowNextNewHeroEffect(m_NextNewHeroEffectIndex);
        }

        /// <summary>
        /// When the mail is read, clears the card list and destroys every item view under ItemList.
        /// It then sets the buttons from the read flag and plays the click sound.
        /// </summary>
        private void OnClaimOK()
        {
            if (m_Info.IsRead)
            {
                // remove displayed items
                m_Items.Clear();
                 
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during the loop and each index still reaches a child.
                for (int i = 0; i < ItemList.transform.childCount; i++)
                {
                    Transform child = ItemList.transform.GetChild(i);
                    if (child != null)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            if (BtnReceive != null)
            {
                BtnReceive.gameObject.SetActive(!m_Info.IsRead);
            }

            if (BtnDelete != null)
            {
                BtnDelete.gameObject.SetActive(m_Info.IsRead);
            }

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
        }

        private void ConnectionFailedDelegate(Int32 erroID, string erroMessage)
        {

        }

        private void ConnectionTimeOutDelegate()
        {

        }

        /// <summary>
        /// A failed request is retried only when errorID is zero or negative; any positive error id
        /// stops retrying.
        /// </summary>
        private bool CanConnectionFailedRetryDelegate(Int32 errorID)
        {
            if (errorID > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each timeout increments m_RetryCounter before the check. The first and second timeouts
        /// return true and the third returns false, which ends retrying for that request.
        /// </summary>
        private bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter++;

            if (m_RetryCounter >= 3)
            {
                return false;
            }

            return true;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {
        }

        /// <summary>
        /// Gives the retry dialog a heading naming the read operation; the delete variant below
        /// sets its own heading.
        /// </summary>
        private void UpdateRetryConnectionMessageDelegateReadMail(Int32 errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_page_retry_connection_read_mail_title";
        }

        private void UpdateRetryConnectionMessageDelegateDeleteMail(Int32 errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_page_retry_connection_delete_mail_title";
        }

        /// <summary>
        /// Fills the title and body from m_Info when it is set, sizes the body text, then creates
        /// one view per card item under ItemList and refreshes the scroll area. Item views are only
        /// added here; they are removed in OnClaimOK.
        /// </summary>
        public void UpdateMailContent()
        {
            if (m_Info != null)
            {
                MailTitle.text = m_Info.DefaultTitle;
                MailContent.text = m_Info.DefaultDescription;
            }

            // read and change the height of texts
            LayoutElement layoutElement = MailContent.GetComponent<LayoutElement>();
            if (layoutElement != null)
            {
                // minHeight takes the text's current preferred height, and minWidth is raised to
                // preferredWidth only when that is larger, never lowered.
                layoutElement.enabled = false;
                layoutElement.minHeight = MailContent.preferredHeight;

                if (layoutElement.preferredWidth > layoutElement.minWidth)
                {
                    layoutElement.minWidth = layoutElement.preferredWidth;
                }
            }

            if (ItemTemplate != null)
            {
                foreach (UICardItem item in m_Items)
                {
                    GameObject obj = (GameObject)GameObject.Instantiate(ItemTemplate);
                    obj.transform.SetParent(ItemList.transform);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale, so the scale is reset to one.
                    obj.transform.localScale = Vector3.one;

                    BagItem bagItem = obj.GetComponent<BagItem>();
                    if (bagItem != null)
                    {
                        bagItem.Data = item;
                        // Each view's event handler gets a DragTranslator, added if missing, that
                        // is pointed at the window's ScrollRect.
                        DragTranslator dragTranslator = bagItem.EventHandler.GetComponent<DragTranslator>();
                        if (dragTranslator == null)
                        {
                            dragTranslator = bagItem.EventHandler.gameObject.AddComponent<DragTranslator>();
                        }

                        dragTranslator.ScrollRect = ScrollWindow.ScrollRect;
                    }
                }
            }

            ScrollWindow.UpdateContentRectSize();

            if (Scrollbar != null)
            {
                // The scrollbar mirrors the vertical normalized position, where 0 is the bottom
                // and 1 the top, and its size is held at 0.
                Scrollbar.value = ScrollWindow.ScrollRect.normalizedPosition.y;
                Scrollbar.size = 0;
            }
        }

        /// <summary>
        /// Receive-button handler. It does nothing for a missing or already read mail.
        /// </summary>
        public void OnOKClick()
        {
            if (m_Info != null && !m_Info.IsRead)
            {
                // The bag check applies only to heroes, materials and equipment, so a mail
                // carrying only gold, soul or crystal is claimed even with a full bag.
                if ((m_Info.HeroList.Count > 0
                    || m_Info.MaterialList.Count > 0
                    || m_Info.EquipmentList.Count > 0)
                    && BagSystem.Instance.IsBagFull())
                {
                    // bag is full
                    UIUtility.ShowOKPage("id_mail_box_page_inventory_full_ok_title", "id_mail_box_page_inventory_full_ok_content");
                    return;
                }

                if (m_Info.HeroList.Count > 0)
                {
                    List<UICardItem> redundant_hero_list = new List<UICardItem>();
                    int total_sell_soul_amount = 0;
                    // Heroes whose character the bag already holds are gathered together with the
                    // sum of their DuplicatedSellSoul values. For duplicates worth 30 and 50, the
                    // dialog shows 80.
                    foreach (HeroInfo hero in m_Info.HeroList)
                    {
                        if (BagSystem.Instance.ContainsSameCharacter(hero))
                        {
                            UICardItem item = new UICardItem();
                            item.HeroInfo = hero;
                            item.Type = UICardItem.CardItemType.Hero;
                            redundant_hero_list.Add(item);
                            total_sell_soul_amount += item.HeroInfo.DuplicatedSellSoul;
                        }
                    }

                    // With duplicates, the claim waits for the question dialog: its OK callback is
                    // ClaimMailItems, and the setup lambda fills the sell content with the text,
                    // the soul total and the hero list.
                    if (redundant_hero_list.Count > 0)
                    {
                        UIUtility.ShowOKPage(
                            "id_mail_page_sell_duplicate_hero_title",
                            string.Empty,
                            "SellItemContent",
                            ClaimMailItems,
                            MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                            (messageBox) =>
                            {
                                if (messageBox != null)
                                {
                                    messageBox.SetOKButtonText("id_mail_recieve");
                                    messageBox.SetLayoutHeight(800);
                                    GameObject content = messageBox.GetContentGameObject();
                                    if (content != null)
                                    {
                                        SellItemContentComponent sellItemContent = content.GetComponent<SellItemContentComponent>();
                                        if (sellItemContent != null)
                                        {
                                            string txt = SSLocalization.Instance.GetString("id_mail_page_sell_duplicate_hero_content");
                                            sellItemContent.SetContentText(txt);
                                            sellItemContent.SetSoulAmount(total_sell_soul_amount.ToString());
                                            sellItemContent.SetSelectedItemList(redundant_hero_list);
                                            sellItemContent.EnableSoldGoldAndSoulUI(false, true);
                                        }
                                    }
                                }
                            }
                        );

                        return;
                    }
                }
                
                // Reached when there is no duplicate hero, including for mail with no heroes.
                ClaimMailItems();
            }
        }

        /// <summary>
        /// Sends the read request for this mail's index. The handlers route the reply to
        /// ConnectionSucceededDelegate and give retries the read-mail heading. The counter is reset
        /// so each request starts its own timeout count.
        /// </summary>
        private void ClaimMailItems()
        {
            ServerConnection packet = null;
            packet = ServerConnection.CreateServerConnectionUI(
                new RequestMailSpecify
                {
                    Index = m_Info.Index,
                    Tag = RequestMailSpecify.TagDefine.MAIL_READ_SPECIFY
                },
                null);

            if (packet != null)
            {
                m_RetryCounter = 0;
                packet.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                packet.ConnectionFailedHandler = ConnectionFailedDelegate;
                packet.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                packet.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                packet.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                packet.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateReadMail;
                packet.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
            }

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
        }

        /// <summary>
        /// Sends the delete request, which is allowed only for read mail. It shares the success
        /// handler, which takes the delete branch by the reply's tag, and differs from the read
        /// request only in its tag and retry heading.
        /// </summary>
        public void OnDeleteClick()
        {
            if (m_Info != null && m_Info.IsRead)
            {
                ServerConnection packet = null;
                packet = ServerConnection.CreateServerConnectionUI(
                    new RequestMailSpecify
                    {
                        Index = m_Info.Index,
                        Tag = RequestMailSpecify.TagDefine.MAIL_DELETE_SPECIFY
                    },
                    null);

                if (packet != null)
                {
                    m_RetryCounter = 0;
                    packet.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                    packet.ConnectionFailedHandler = ConnectionFailedDelegate;
                    packet.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
                    packet.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                    packet.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                    packet.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateDeleteMail;
                    packet.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
                }

                AudioManager audio = AudioManager.Instance;
                audio.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
            }
        }

        /// <summary>
        /// Keeps the scrollbar in step with the scroll view while its size stays 0.
        /// </summary>
        public void OnScrollValueChanged(Vector2 normalPos)
        {
            if (Scrollbar != null)
            {
                Scrollbar.value = normalPos.y;
                Scrollbar.size = 0;
            }
        }

        /// <summary>
        /// Restores the outer back button and title when the page becomes active again.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickBack, 1.0f, false, false);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_mailpage");
            }
        }

        /// <summary>
        /// Pops with the hide-menu fade states; used by the back button and after a delete.
        /// </summary>
        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }
    }
}
