/*
 * Builds the card list for a bag grid and keeps each item view under the scroll window's
 * ContentRect in step with it. The private UpdateData rebuilds m_CardDatas from BagSystem's hero,
 * material and equipment lists, pads it with empty blocks, then sorts it and pushes it to the
 * VerticalInfiniteScrollWindow. InitData hands the list and onItemUpdate to ScrollWindow.Init, and
 * the window then calls onItemUpdate to bind a card to a view. MarkItems and BlockItems hold cards
 * from that same list and are only read in onItemUpdate, so a change to them shows once
 * ScrollWindow.UpdateData runs again. One coroutine, held in m_ShowSellTextRoutine, fades the sell
 * or power-up text on the views; while it is null, no fade loop is running.
 */
namespace GalriVo.Inverse
{
    using System; 
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    //Inverse BagUI Item
    [RequireComponent(typeof(VerticalInfiniteScrollWindow))]
    public class BagUI : MonoBehaviour
    {
        //Hero Display
        public bool ShowHero = true;
        //Material Display
        public bool ShowMaterial = true;
        //Equipment Display
        public bool ShowEquipment = true;
        //Empty Block Display
        public bool ShowEmptyFrame = true;
        //Clicked item didn't show equip state, this is for set hero window
        public bool ShowEquipState;

        /// <summary>
        /// When true, UpdateData puts a CleanItem card in the list before any other card, and
        /// CleanButton keeps the latest one built. BlockCleanButton makes onItemUpdate add that
        /// card to BlockItems when a view shows it.
        /// </summary>
        public bool AddCleanButton;
        public UICardItem  CleanButton;
        public bool BlockCleanButton;

        /// <summary>
        /// Alpha change per second during a fade, so a full fade from 1 to 0 takes 1 / speed
        /// seconds; for example, 2 gives 0.5 seconds.
        /// </summary>
        public float ItemTextSwitchSpeed = 1;
        /// <summary>
        /// Seconds the text stays at full alpha before each fade-out.
        /// </summary>
        public float ItemTextRemainTime = 1;

        /// <summary>
        /// Backing list for the scroll window, where an itemIndex passed to onItemUpdate indexes
        /// this list. It is rebuilt with new UICardItem objects on each UpdateData.
        /// </summary>
        private List<UICardItem> m_CardDatas = new List<UICardItem>();
        private VerticalInfiniteScrollWindow m_ScrollWindow;

        //default sort by level
        private SortType m_SortType = SortType.SORT_BY_LEVEL;

        //Sort type for grid data
        public enum SortType
        {
            /// <summary>
            /// SortCards copies the chosen value onto each UICardItem before List.Sort, so the
            /// ordering itself comes from UICardItem's default comparer.
            /// </summary>
            NONE,
            SORT_BY_LEVEL,
            SORT_BY_EXP,
            SORT_BY_COST,
            SORT_BY_RARITY,
            SORT_BY_HP,
            SORT_BY_POWER,
            SORT_BY_CLASS,
            SORT_BY_WEAPON,
            //Fist Type will be put in the front
            FIRST
        }

        /// <summary>
        /// Cards drawn as selected; onItemUpdate tests membership with Contains. It is cleared by
        /// the public UpdateData and by ClearMarkItems, but not by InitData.
        /// </summary>
        public List<UICardItem> MarkItems = new List<UICardItem>();
        /// <summary>
        /// Cards drawn as blocked. They are added by the cost, team and GUID methods and by
        /// onItemUpdate for the clean card, and removed only by RemoveItems or
        /// BlockItemByCostWithClear.
        /// </summary>
        public List<UICardItem> BlockItems = new List<UICardItem>();

        //vertical infinite scroll window
        public VerticalInfiniteScrollWindow ScrollWindow
        {
            // GetComponent runs once, and the result is cached. RequireComponent on the class
            // keeps the component present on the same GameObject.
            get
            {
                if (m_ScrollWindow == null)
                {
                    m_ScrollWindow = this.GetComponent<VerticalInfiniteScrollWindow>();
                }
                return this.m_ScrollWindow;
            }
        }

        /// <summary>
        /// Called from onItemUpdate only when ShowEquipState is true, after ActiveEquipState has
        /// been reset to false, so the callback decides the final state.
        /// </summary>
        public Action<BagItem> OnEquipStateCallback = null;
        private Action<GameObject, Vector2> m_OnSourceClick;
        public Action<GameObject, Vector2> OnSourceClick 
        {
            // Write-only. It stores the handler for views bound later in onItemUpdate and also
            // pushes it to every BagItem already under ContentRect.
            set
            {
                m_OnSourceClick = value;
                for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
                {
                    Transform child = ScrollWindow.ContentRect.GetChild(i);
                    var item = child.GetComponent<BagItem>();
                    if (item != null)
                    {
                        item.EventHandler.OnSourceClick = m_OnSourceClick;
                    }
                }
            }
        }
        private Action<GameObject, Vector2> m_OnLongTermPressEnter;
        public Action<GameObject, Vector2> OnLongTermPressEnter
        {
            // Only UNIT items get the long-press handler, on both EventHandler and MaskHandler.
            // Every other item has both set to null, so no non-unit view keeps a handler.
            // onItemUpdate applies the same rule to later bindings.
            set
            {
                m_OnLongTermPressEnter = value;
                for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
                {
                    Transform child = ScrollWindow.ContentRect.GetChild(i);
                    var item = child.GetComponent<BagItem>();
                    if (item != null)
                    {
                        switch (item.ItemType)
                        {
                            case BagItem.BagItemType.UNIT:
                                item.EventHandler.OnLongTermPressEnter = m_OnLongTermPressEnter;
                                item.MaskHandler.OnLongTermPressEnter = m_OnLongTermPressEnter;
                                break;
                            default:
                                item.EventHandler.OnLongTermPressEnter = null;
                                item.MaskHandler.OnLongTermPressEnter = null;
                                break;
                        }
                    }
                }
            }
        }

        #region Init Data
        //Init Inverse Scroll Window
        public int ColumnBufferLines
        {
            get
            {
                return this.ScrollWindow.ColumnBufferLines;
            }
            set
            {
                // Values under 3 become 3; for example, 1 → 3.
                this.ScrollWindow.ColumnBufferLines = Mathf.Clamp(value, 3, int.MaxValue);
            }
        }

        //Init Data when Called
        public void InitData()
        {
            // UpdateData already sorts and calls ScrollWindow.UpdateData before Init receives the
            // same list and the bind callback.
            UpdateData(ShowHero, ShowMaterial, ShowEquipment, AddCleanButton, ShowEmptyFrame);

            ScrollWindow.Init(m_CardDatas, onItemUpdate);
        }

        //only update data do not init scrolllist
        public void UpdateData()
        {
            // Drops the selection, then rebuilds and re-sorts, which also refreshes the window
            // through SortCards. Unlike InitData, it does not call ScrollWindow.Init.
            MarkItems.Clear();
            UpdateData(ShowHero, ShowMaterial, ShowEquipment, AddCleanButton, ShowEmptyFrame);
        }
                
        public void UpdateUI()
        {
            // Re-sends the unchanged list so onItemUpdate re-reads BlockItems, MarkItems and the
            // sell state for each shown view.
            ScrollWindow.UpdateData(m_CardDatas);
        }

        /// <summary>
        /// Re-sorts with the stored m_SortType. Cards whose GUID is in BagInfoObject.FirstItemGUIDs
        /// get FIRST, and every other card, the clean card included, gets m_SortType, replacing the
        /// FIRST given at creation.
        /// </summary>
        public void SortCards()
        {
            foreach(UICardItem item in m_CardDatas)
            {
               if (BagSystem.Instance.BagInfoObject.FirstItemGUIDs.Contains((item.GUID)))
                {
                    item.SortType = SortType.FIRST;
                }
                else
                {
                    item.SortType = m_SortType;
                } 
            }
            m_CardDatas.Sort();
            ScrollWindow.UpdateData(m_CardDatas);
        }

        /// <summary>
        /// Same as SortCards() but first stores sortType, which later sorts and onItemUpdate's
        /// SetSortTypeText then use.
        /// </summary>
        public void SortCards(SortType sortType)
        {

            m_SortType = sortType;
            foreach (UICardItem item in m_CardDatas)
            {
                if (BagSystem.Instance.BagInfoObject.FirstItemGUIDs.Contains((item.GUID)))
                {
                    item.SortType = SortType.FIRST;
                }
                else
                {
                    item.SortType = m_SortType;
                }
            }
            m_CardDatas.Sort();
            ScrollWindow.UpdateData(m_CardDatas);
        }

        //Update UI
        private void UpdateData(bool showHero,bool showMaterial,bool showEquipment,bool AddCleanItem, bool showEmptyFrame)
        {
            // If BagInfoObject is null, nothing happens and the old list stays as it was.
            if(BagSystem.Instance.BagInfoObject!=null)
            {
                m_CardDatas.Clear();
                // List order before sorting is clean card, heroes, materials, equipment, then
                // empty blocks.
                if (AddCleanItem)
                {
                    UICardItem CleanItem = new UICardItem();
                    CleanItem.SortType = SortType.FIRST;
                    CleanItem.Type = UICardItem.CardItemType.CleanItem;
                    CleanButton = CleanItem;
                    m_CardDatas.Add(CleanItem);
                }
                if (showHero)
                {
                    foreach (HeroInfo info in BagSystem.Instance.BagInfoObject.HeroList)
                    {
                        UICardItem cardItem = new UICardItem();                       
                        cardItem.HeroInfo = info;                       
                        cardItem.Type = UICardItem.CardItemType.Hero;                        
                        m_CardDatas.Add(cardItem);
                    }
                }


                if (showMaterial)
                {
                    foreach (MaterialInfo info in BagSystem.Instance.BagInfoObject.MaterialList)
                    {
                        UICardItem cardItem = new UICardItem();
                        cardItem.MatInfo = info;
                        cardItem.Type = UICardItem.CardItemType.Material;
                        m_CardDatas.Add(cardItem);
                    }
                }

                if (showEquipment)
                {
                    foreach (EquipmentInfo info in BagSystem.Instance.BagInfoObject.EquipmentList)
                    {
                        UICardItem cardItem = new UICardItem();
                        cardItem.EquipInfo = info;
                        cardItem.Type = UICardItem.CardItemType.Equipment;
                        m_CardDatas.Add(cardItem);
                    }
                }

                if (showEmptyFrame)
                {
                    // Fills up to MaxItemCount. For example, with a limit of 50 and 1 clean card +
                    // 3 heroes + 10 materials + 5 equipment = 19, it adds 31 blocks. A negative
                    // count, when the cards exceed the limit, adds none.
                    var emptyBlockCount = BagSystem.Instance.BagInfoObject.MaxItemCount - m_CardDatas.Count;
                    for (var i = 0; i < emptyBlockCount; ++i)
                    {
                        UICardItem cardItem = new UICardItem();
                        cardItem.Type = UICardItem.CardItemType.EmptyBlock;
                        m_CardDatas.Add(cardItem);
                    }
                }

                // Always leaves at least 20 entries, even with showEmptyFrame off; for example, 12
                // cards get 8 empty blocks.
                if (m_CardDatas.Count < 20)
                {
                    var emptyBlockCount = 20 - m_CardDatas.Count;
                    for (var i = 0; i < emptyBlockCount; ++i)
                    {
                        UICardItem cardItem = new UICardItem();
                        cardItem.Type = UICardItem.CardItemType.EmptyBlock;
                        m_CardDatas.Add(cardItem);
                    }
                }

                // Sorting also pushes the finished list to the scroll window.
                SortCards(m_SortType);
            }
        }

        /// <summary>
        /// A null list does nothing and does not refresh. For each GUID, Find removes only the
        /// first card with that GUID, along with its Mark and Block entries. Empty blocks are not
        /// added back, so the list shrinks. The refresh runs once after the loop.
        /// </summary>
        public void RemoveItems(List<ulong> GUIDs)
        {
            if(GUIDs!=null)
            {
                for (int i=0;i<GUIDs.Count;i++)
                {
                UICardItem itemExist = m_CardDatas.Find(delegate (UICardItem each) { return each.GUID == GUIDs[i]; });
                if (itemExist != null)
                {
                    if(MarkItems.Contains(itemExist))
                    {
                        MarkItems.Remove(itemExist);
                    }
                    if (BlockItems.Contains(itemExist))
                    {
                        BlockItems.Remove(itemExist);
                    }
                    m_CardDatas.Remove(itemExist);
                }
                }
                ScrollWindow.UpdateData(m_CardDatas);
            }
            
        }
        #endregion
        /// <summary>
        /// Appends empty blocks until the count reaches MaxItemCount. The refresh runs inside the
        /// loop, once per added block, and not at all when the list is already at or over the
        /// limit.
        /// </summary>
        public void FillEmptyBlocksToBagLimit()
        {
            for (var i = m_CardDatas.Count; i < BagSystem.Instance.BagInfoObject.MaxItemCount; ++i)
            {
                UICardItem cardItem = new UICardItem();
                cardItem.Type = UICardItem.CardItemType.EmptyBlock;
                m_CardDatas.Add(cardItem);

                ScrollWindow.UpdateData(m_CardDatas);
            }
        }

        /// <summary>
        /// Checks only hero cards; a hero is blocked when currentCost + Cost &gt; costLimit. For
        /// example, current 40 with limit 50 blocks a 15-cost hero (55), but not a 10-cost one
        /// (50). Blocks already present are kept.
        /// </summary>
        public void BlockItemByCost(int currentCost,int costLimit)
        {
            foreach (UICardItem each in m_CardDatas)
            {
                switch(each.Type)
                {
                    case UICardItem.CardItemType.Hero:
                        if (currentCost + each.Cost > costLimit)
                        {
                            if (!BlockItems.Contains(each))
                            {
                                BlockItems.Add(each);
                            }
                        }
                        break;
                    default:
                        break;
                }                             
            }
            UpdateUI();
        }

        /// <summary>
        /// Rebuilds BlockItems from cost alone, dropping team and GUID blocks. Unlike
        /// BlockItemByCost, it does not refresh, so UpdateUI must follow for the views to change.
        /// </summary>
        public void BlockItemByCostWithClear(int currentCost, int costLimit)
        {
            BlockItems.Clear();
            foreach (UICardItem each in m_CardDatas)
            {
                switch (each.Type)
                {
                    case UICardItem.CardItemType.Hero:
                        if (currentCost + each.Cost > costLimit)
                        {                        
                            BlockItems.Add(each);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Binds m_CardDatas[itemIndex] to a view and resets every per-view setting, because a view
        /// can show a different card on each call.
        /// </summary>
        private void onItemUpdate(int itemIndex, GameObject obj)
        {           
            var item = obj.GetComponent<BagItem>();            
            if (item != null)
            {
                item.Data = m_CardDatas[itemIndex];                   
                item.EventHandler.ScrollWindow = ScrollWindow;               
                item.EventHandler.OnSourceClick = m_OnSourceClick;
                item.MaskHandler.ScrollWindow = ScrollWindow;              
                item.UpdateSellInfo();

                // Reset first so a view never keeps the equip state from a previous card when
                // ShowEquipState is off or no callback is set.
                item.ActiveEquipState = false;
                if (ShowEquipState)
                {
                    if ( OnEquipStateCallback!=null)
                    {
                        OnEquipStateCallback(item);
                    }
                }

                switch(item.ItemType)
                {
                    case BagItem.BagItemType.UNIT:
                        item.MaskHandler.OnLongTermPressEnter = m_OnLongTermPressEnter;
                        item.EventHandler.OnLongTermPressEnter = m_OnLongTermPressEnter;
                        break;
                    default:
                        item.EventHandler.OnLongTermPressEnter = null;
                        item.MaskHandler.OnLongTermPressEnter = null;
                        break;
                }

                // The clean card is blocked here, when it is bound, rather than in UpdateData.
                if (BlockCleanButton && item.Data.Type == UICardItem.CardItemType.CleanItem)
                {
                    if(!BlockItems.Contains(item.Data))
                    {
                        BlockItems.Add(item.Data);
                    }                   
                }
              
                // Passes both the BlockItems membership and the card's own lock flag.
                item.SetBlock(BlockItems.Contains(item.Data),item.Data.IsLock);
                item.IsSelected = MarkItems.Contains(item.Data);
                //update the show sell info
                if (m_ShowSellTextRoutine!=null)
                {                 
                    // A view bound while a fade loop runs takes the current m_SellInfoAlpha.
                    item.ShowSellInfo = true;
                    item.SetSellUIAlpha(m_SellInfoAlpha, false, item.Data.IsLock);
                }

                item.SetSortTypeText(this.m_SortType);
            }
        }
        /// <summary>
        /// Clears the handle so the start methods can begin a new loop after the component is
        /// enabled again.
        /// </summary>
        private void OnDisable()
        {
            m_ShowSellTextRoutine = null;        
        }

        public bool IsReadyToHideSellText
        {
            get
            {
                // True when no fade loop is recorded as running.
                return m_ShowSellTextRoutine == null;
            }
        }

        public void ClearMarkItems()
        {
            // Clears the selection and refreshes the window so the selection marks disappear.
            MarkItems.Clear();
            ScrollWindow.UpdateData(m_CardDatas);
        }
        /// <summary>
        /// Handle of the running fade loop; each loop sets it back to null when it exits.
        /// </summary>
        Coroutine m_ShowSellTextRoutine;

        public void StartShowSellText()
        {
            // Does nothing while a loop is already recorded.
            if (m_ShowSellTextRoutine == null)
                m_ShowSellTextRoutine = StartCoroutine(ShowSellText());
        }

        public void StartShowPowerUpGoldText(int level,bool renew = false)
        {
            // With renew true, a new loop starts and replaces the handle. This method does not
            // stop the loop that was already running.
            if (m_ShowSellTextRoutine == null || renew)
                m_ShowSellTextRoutine = StartCoroutine(ShowPowerUpGoldText(level));
        }
        public void StopShowSellText()
        {
            // The loop sees the flag at its next check, which comes after any WaitForSeconds it is
            // in. It then exits and clears m_ShowSellTextRoutine.
            m_StopShowSellText = true;
        }
       

        public void SetItemsBlockByTeamData()
        {           
            // Adds every IsInTeam card to BlockItems and removes none, then refreshes.
            foreach (UICardItem each in m_CardDatas)
            {
                if(each.IsInTeam)
                {
                    if(!BlockItems.Contains(each))
                    {
                        BlockItems.Add(each);
                    }
                  
                }
            }           
           
            ScrollWindow.UpdateData(m_CardDatas);
        }

        //for hero item add to the team after replace hero to add mask
        public void SetItemBlock(ulong GUID)
        {
            // Blocks every card with this GUID without refreshing, so UpdateUI or another refresh
            // must follow.
            foreach (UICardItem each in m_CardDatas)
            {
                if(each.GUID==GUID)                
                {
                    if(!BlockItems.Contains(each))
                    {
                        BlockItems.Add(each);
                    }
                }
            }
        }

        /// <summary>
        /// Reset to false when each fade coroutine begins, so an earlier stop request does not end
        /// a new loop.
        /// </summary>
        bool m_StopShowSellText = false;
        /// <summary>
        /// Shared alpha that ShowPowerUpGoldText changes and onItemUpdate and ShowPowerUpGold read.
        /// It keeps its value between runs, so a loop stopped at 0.4 leaves later views at 0.4.
        /// </summary>
        float m_SellInfoAlpha = 1;
        /// <summary>
        /// Sets the gold text once at the start, then repeats: hold for ItemTextRemainTime, fade
        /// the field alpha down, then fade it back up. The text itself never changes between
        /// cycles. A fade can overshoot, for example to -0.02, and the next fade starts from there.
        /// </summary>
        private IEnumerator<YieldInstruction> ShowPowerUpGoldText(int level)
        {
            m_StopShowSellText = false;

            //Set powerup gold text info
            ShowPowerUpGold(level);                    

            while (!m_StopShowSellText)
            {
                yield return new WaitForSeconds(ItemTextRemainTime);
                while (m_SellInfoAlpha > 0)
                {
                    m_SellInfoAlpha -= ItemTextSwitchSpeed * Time.deltaTime;
                    UpdateSellTextAlpha(m_SellInfoAlpha, false);
                    if (m_StopShowSellText)
                        break;
                    yield return null;
                }

                while (m_SellInfoAlpha < 1)
                {
                    m_SellInfoAlpha += ItemTextSwitchSpeed * Time.deltaTime;
                    UpdateSellTextAlpha(m_SellInfoAlpha, false);
                    if (m_StopShowSellText)
                        break;
                    yield return null;
                }

                if (m_StopShowSellText)
                    break;
            }
            m_ShowSellTextRoutine = null;
        }
        /// <summary>
        /// The local alpha starts at 1 on every run and is separate from the field. After each
        /// fade-out, ShowNextSellInfo swaps each view's text while it is invisible, and then the
        /// text fades back in. A stop during fade-out still swaps the text once and raises alpha
        /// one step before the loop exits.
        /// </summary>
        private IEnumerator<YieldInstruction> ShowSellText()
        {
            m_StopShowSellText = false;
            float m_SellInfoAlpha = 1;
            while (!m_StopShowSellText)
            {
                yield return new WaitForSeconds(ItemTextRemainTime);
                while (m_SellInfoAlpha > 0)
                {
                    m_SellInfoAlpha -= ItemTextSwitchSpeed * Time.deltaTime;
                    UpdateSellTextAlpha(m_SellInfoAlpha,false);
                    if (m_StopShowSellText)
                        break;
                    yield return null;
                }

                ShowNextSellInfo();

                while (m_SellInfoAlpha < 1)
                {
                    m_SellInfoAlpha += ItemTextSwitchSpeed * Time.deltaTime;
                    UpdateSellTextAlpha(m_SellInfoAlpha, false);
                    if (m_StopShowSellText)
                        break;
                    yield return null;
                }

                if (m_StopShowSellText)
                    break;
            }
            m_ShowSellTextRoutine = null;
        }

        public void ShowSellUI(bool show)
        {
            // Affects only views now under ContentRect; views bound later get ShowSellInfo in
            // onItemUpdate only while a loop runs.
            for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
            {
                Transform child = ScrollWindow.ContentRect.GetChild(i);
                var item = child.GetComponent<BagItem>();
                if (item != null)
                {
                    item.ShowSellInfo = show;
                }
            }
        }

        public void UpdateSellTextAlpha(float alpha,bool setBG)
        {
            for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
            {
                Transform child = ScrollWindow.ContentRect.GetChild(i);
                var item = child.GetComponent<BagItem>();
                if (item != null)
                {
                    // Passes each card's lock flag so SetSellUIAlpha can treat locked cards
                    // differently. This requires item.Data to be set.
                    item.SetSellUIAlpha(alpha,setBG,item.Data.IsLock);
                }
            }
        }

        private void ShowNextSellInfo()
        {
            for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
            {
                Transform child = ScrollWindow.ContentRect.GetChild(i);
                var item = child.GetComponent<BagItem>();
                if (item != null)
                {
                    item.NextSellInfo();
                }
            }
        }

        /// <summary>
        /// Returns each current view to sell text and clears IsPowerUpItem.
        /// </summary>
        public void ResetSellInfo()
        {
            for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
            {
                Transform child = ScrollWindow.ContentRect.GetChild(i);
                var item = child.GetComponent<BagItem>();
                if (item != null)
                {
                    item.SetSellInfo();
                    item.IsPowerUpItem = false;
                }
            }
        }

        public void ShowPowerUpGold(int level)
        {
            for (int i = 0; i < ScrollWindow.ContentRect.childCount; ++i)
            {
                Transform child = ScrollWindow.ContentRect.GetChild(i);
                var item = child.GetComponent<BagItem>();
                if (item != null)
                {
                    // Applies the current field alpha first, so the gold text appears at the same
                    // fade level as the others.
                    item.SetSellUIAlpha(m_SellInfoAlpha, false, item.Data.IsLock);
                    item.SetPowerupGoldText(level);
                    item.IsPowerUpItem = true;
                }
            }
        }
    }
}
