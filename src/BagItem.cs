/*
 * Renders one bag-grid cell from a UICardItem and keeps its overlays (selection background, sell
 * price, mask, lock, level label) in step with that item. Assigning Data maps the card's Type to a
 * BagItemType and calls UpdateUI. UpdateUI sends control to one of the private SetImage routines,
 * and most of them start by hiding every overlay. Later calls depend on that redraw: ShowSellInfo,
 * IsSelected and SetSortTypeText change the visuals only once Data holds an item, and NextSellInfo
 * does nothing until SetSellInfo has built the two-entry gold/soul array that it cycles through.
 * Sell price, alpha and block state are separate layers that callers apply after a redraw, because
 * UpdateUI hides the mask and the sell panel again.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BagItem : MonoBehaviour
    {
        /// <summary>
        /// Display mode that UpdateUI switches on. The Data setter never produces CLEAN_ON; it can
        /// only be reached by assigning ItemType directly.
        /// </summary>
        public enum BagItemType
        {
            EMPTY = 0,
            UNIT = 1,
            CLEAN_OFF = 2, 
            CLEAN_ON = 3,
            CURRENCY = 4,
        }

        public ImageSpriteLoader BackGround;
        public UnityEngine.UI.Image Icon;
        public UnityEngine.UI.Image RankImage;
        public UnityEngine.UI.Image ClassImage;
        public UnityEngine.UI.Image LVBackround;
        public UnityEngine.UI.Text LV;
        public UnityEngine.UI.Image NewMark;
        public UnityEngine.UI.Image Lock;
        public UnityEngine.UI.Image Mask;
        public GameObject SellInfoRoot;
        public UnityEngine.UI.Image SellInfoBG;
        public ImageSpriteLoader SellIcon;
        public UnityEngine.UI.Text SellAmount;
        public UnityEngine.UI.Image HasEquip;
        public UnityEngine.UI.Image SelfEquip;
        public BagItemEventBehavior EventHandler;
        public BagItemEventBehavior MaskHandler;

        /// <summary>
        /// Stays null until Data is assigned. UpdateNewMark and SetSortTypeText read it without a
        /// null check, so they need Data to be set first.
        /// </summary>
        private UICardItem m_Data = null;
        private bool m_ShowSellInfo = false;

        public UnityEngine.UI.Text UsedText;

        public UICardItem Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                // The value must not be null, because its Type is read right away. A Type outside
                // the listed cases keeps the previous m_ItemType.
                m_Data = value;

                // For example, a Gold card becomes CURRENCY and is drawn by
                // SetImageByCurrencyData, while Hero, Material and Equipment all share the UNIT
                // path.
                switch (m_Data.Type)
                {
                    case UICardItem.CardItemType.CleanItem:
                        m_ItemType = BagItemType.CLEAN_OFF;
                        break;
                    case UICardItem.CardItemType.NONE:
                    case UICardItem.CardItemType.EmptyBlock:
                        m_ItemType = BagItemType.EMPTY;
                        break;
                    case UICardItem.CardItemType.Hero:
                    case UICardItem.CardItemType.Material:
                    case UICardItem.CardItemType.Equipment:
                        m_ItemType = BagItemType.UNIT;
                        break;
                    case UICardItem.CardItemType.Gold:
                    case UICardItem.CardItemType.Soul:
                    case UICardItem.CardItemType.Crystal:
                        m_ItemType = BagItemType.CURRENCY;
                        break;
                }

                // Runs after the mapping so the redraw uses the new mode rather than the previous
                // one.
                UpdateUI();
            }
        }

        public int SellCoin
        {
            get
            {
                // Gives 0 when there is no data, so SetSellInfo shows "0" instead of failing.
                return m_Data != null ? m_Data.SellCoin : 0;
            }
        }

        public int SellSoul
        {
            get
            {
                return m_Data != null ? m_Data.SellSoul : 0;
            }
        }

        public bool ShowSellInfo
        {
            get
            {
                return m_ShowSellInfo;
            }
            set
            {
                // The flag is stored even without data, but visuals change only when data exists.
                // A sellable item shows or hides the sell panel according to the flag and hides
                // the mask. A non-sellable item shows the mask and hides the sell panel whatever
                // the flag is. An empty item hides both.
                m_ShowSellInfo = value;

                if (m_Data != null)
                {
                    if ( !m_Data.IsEmptyItem )
                    {
                        if ( m_Data.IsSellable )
                        {
                            if ( null != SellInfoRoot )
                            {
                                SellInfoRoot.gameObject.SetActive(m_ShowSellInfo);
                            }
                            if ( null != Mask )
                            {
                                Mask.gameObject.SetActive(false);
                                // Every branch sets the Image component enabled, so activating its
                                // GameObject is enough to make the mask visible.
                                Mask.enabled = true;
                            }
                        }
                        else
                        {
                            if ( null != Mask )
                            {
                                Mask.gameObject.SetActive(true);
                                Mask.enabled = true;
                            }
                            if ( null != SellInfoRoot )
                            {
                                SellInfoRoot.gameObject.SetActive(false);
                            }
                        }
                        
                    }
                    else
                    {
                        if ( null != SellInfoRoot )
                        {
                            SellInfoRoot.gameObject.SetActive(false);
                        }

                        if ( null != Mask )
                        {
                            Mask.gameObject.SetActive(false);
                            Mask.enabled = true;
                        }
                    }
                }
            }
        }

        private bool m_IsSelected = false;
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                // Redraws only when BackGround and Data are both present. Currency types match no
                // case, so their visuals never change with selection.
                m_IsSelected = value;

                if (BackGround != null && m_Data != null)
                {
                    switch (m_Data.Type)
                    {
                        case UICardItem.CardItemType.CleanItem:
                            {
                                // The loader is added on demand so SetCleanButtonImage always has
                                // a target. Later calls reuse the component that was added.
                                ImageSpriteLoader cleanIconLoader = Icon.GetComponent<ImageSpriteLoader>();
                                if (cleanIconLoader == null)
                                {
                                    cleanIconLoader = Icon.gameObject.AddComponent<ImageSpriteLoader>();
                                }
                                // Clean items show selection by swapping their icon, not their
                                // background.
                                SpriteManager.Instance.SetCleanButtonImage(cleanIconLoader, m_IsSelected);
                            }
                            break;
                        case UICardItem.CardItemType.Hero:
                        case UICardItem.CardItemType.Material:
                        case UICardItem.CardItemType.Equipment:
                            {
                                if ( m_IsSelected )
                                {
                                    BackGround.SpriteName = SpriteManager.Instance.BAG_BG_SELECT;
                                }
                                else
                                {
                                    BackGround.SpriteName = SpriteManager.Instance.BAG_BG_NORMAL;
                                }
                                BackGround.LoadImage();
                            }
                            break;
                        case UICardItem.CardItemType.EmptyBlock:
                            {
                                // An empty block always keeps the normal background, even when it
                                // is marked selected.
                                BackGround.SpriteName = SpriteManager.Instance.BAG_BG_NORMAL;
                                BackGround.LoadImage();
                            }
                            break;
                    }      
                }               
            }
        }

        /// <summary>
        /// When true, UpdateSellInfo skips SetSellInfo, so a power-up cell keeps the gold text
        /// written by SetPowerupGoldText.
        /// </summary>
        public bool IsPowerUpItem { get; set; }

        /// <summary>
        /// Position in m_SellInfo: 0 is gold and 1 is soul. It is kept across SetSellInfo calls, so
        /// refreshing the amounts does not reset which currency is showing.
        /// </summary>
        private int m_SellIndex = 0;
        /// <summary>
        /// Sprite name, display text and text colour for one currency in the sell panel.
        /// </summary>
        public class SellInfo
        {
            public Color TextColor = Color.white;
            public string ImageName = string.Empty;
            public string Amount = string.Empty;

            public SellInfo(string imageName, string amount, Color textColor)
            {
                ImageName = imageName;
                Amount = amount;
                TextColor = textColor;
            }
        }

        private BagItemType m_ItemType = BagItemType.EMPTY;

        public BagItemType ItemType
        {
            get
            {
                return m_ItemType;
            }
            set
            {
                // Lets callers force a mode, such as CLEAN_ON, and redraw at once.
                m_ItemType = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// Write-only. Both equip images are toggled together, and both fields must be assigned.
        /// </summary>
        public bool ActiveEquipState   //hero/equip skill
        {
            set 
            {
                HasEquip.gameObject.SetActive(value) ;
                SelfEquip.gameObject.SetActive(value) ;
            }
        }


        /// <summary>
        /// Built once by SetImageAsEmpty from the image fields as they stand on that first call.
        /// </summary>
        private UnityEngine.UI.Image[] m_Images = null;
        /// <summary>
        /// Null until SetSellInfo first runs, which is what NextSellInfo checks for.
        /// </summary>
        private SellInfo[] m_SellInfo = null;

        public void NextSellInfo()
        {
            if (m_SellInfo != null)
            {
                // With two entries and index 1, the index becomes 2, and 2 >= 2 wraps it to 0, so
                // the panel shows gold again.
                ++m_SellIndex;

                if (m_SellIndex >= m_SellInfo.Length)
                {
                    m_SellIndex = 0;
                }

                SellAmount.text = m_SellInfo[m_SellIndex].Amount;
                SellAmount.color = m_SellInfo[m_SellIndex].TextColor;

                SellIcon.SpriteName = m_SellInfo[m_SellIndex].ImageName;
                SellIcon.LoadImage();
            }
        }

        public void UpdateSellInfo()
        {
            if (!IsPowerUpItem)
            {
                SetSellInfo();
            }
        }

        public void SetSellInfo()
        {
            if (m_SellInfo == null)
            {
                // Only the first call fixes the sprite names and colours, taken from
                // SpriteManager. Later calls rewrite only the amounts, for example SellCoin 150
                // becoming "150".
                m_SellInfo = new SellInfo[] { new SellInfo(SpriteManager.Instance.BAG_ITEM_ICON_GOLD, SellCoin.ToString(), SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_GOLD),
                                              new SellInfo(SpriteManager.Instance.BAG_ITEM_ICON_SOUL, SellSoul.ToString(), SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_SOUL) };
            }
            else
            {
                m_SellInfo[0].Amount = SellCoin.ToString();
                m_SellInfo[1].Amount = SellSoul.ToString();
            }

            // Shows whichever entry is current, so a cell that was cycled to soul stays on soul
            // after a refresh.
            SellAmount.text = m_SellInfo[m_SellIndex].Amount;
            SellAmount.color = m_SellInfo[m_SellIndex].TextColor;

            SellIcon.SpriteName = m_SellInfo[m_SellIndex].ImageName;
            SellIcon.LoadImage();
        }

        /// <summary>
        /// Writes a gold amount of level times 100, so level 3 shows "300". Hero and Material show
        /// the sell panel, other types hide it, and with no data its visibility is left as it was.
        /// m_SellInfo and m_SellIndex are not touched, so a later NextSellInfo or SetSellInfo
        /// overwrites this text.
        /// </summary>
        public void SetPowerupGoldText(int level)
        {
            // Only for powerup's sell info, always gold
            if ( m_Data != null )
            {
                // Only show sellinfo gold icon for power up item
                switch (m_Data.Type)
                {
                    case UICardItem.CardItemType.Hero:
                    case UICardItem.CardItemType.Material:
                        SellInfoRoot.SetActive(true);
                        break;
                    default:
                        SellInfoRoot.SetActive(false);
                        break;
                }                
            }

            SellAmount.text = (level * 100).ToString();
            SellAmount.color = SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_GOLD;

            SellIcon.SpriteName = SpriteManager.Instance.BAG_ITEM_ICON_GOLD;
            SellIcon.LoadImage();
        }

        /// <summary>
        /// Unlike SetBlock, this call leaves UsedText alone.
        /// </summary>
        public void SetUsedMask(bool setMask)
        {
            if (Mask != null)
            {
                Mask.gameObject.SetActive(setMask);
                Mask.enabled = true;
            }
        }

        /// <summary>
        /// setBG controls two things: the sell-panel background alpha and the mask alpha.
        /// </summary>
        public void SetSellUIAlpha(float alpha, bool setBG, bool isLocked)
        {
            SetSellImageAlpha(alpha, setBG);
            SetUsedImageAlpha(alpha, setBG, isLocked);
        }

        private void SetSellImageAlpha(float alpha, bool setBG)
        {
            // Color is a struct, so each colour is copied, its alpha changed, and the copy
            // assigned back. The RGB values are kept.
            Color c = SellIcon.Image.color;
            c.a = alpha;
            SellIcon.Image.color = c;

            c = SellAmount.color;
            c.a = alpha;
            SellAmount.color = c;

            if (setBG)
            {
                c = SellInfoBG.color;
                c.a = alpha;
                SellInfoBG.color = c;
            }
        }

        private void SetUsedImageAlpha(float alpha, bool setMask, bool isLocked)
        {
            // The label is always enabled here, and its text is chosen from two localization keys
            // by isLocked.
            UsedText.enabled = true;
            Color c = UsedText.color;
            c.a = alpha;
            UsedText.color = c;
            UsedText.text = SSLocalization.Instance.GetString(isLocked ? "id_bagitem_locked" : "id_bagitem_using");

            if (setMask)
            {
                c = Mask.color;      //when setMask is true, Mask is actually unused equip/material gray rect
                // Caps the gray rect at half opacity: alpha 1 gives 0.5 and alpha 0.3 stays 0.3.
                c.a = Mathf.Clamp(alpha, 0, 0.5f);
                Mask.color = c;
            }
        }

        public void UpdateUI()
        {
            // Each mode picks its own drawing routine, and most of them begin by clearing the
            // overlays.
            switch (m_ItemType)
            {
                case BagItemType.CLEAN_OFF:
                    SetImageAsClean(false);
                    break;
                case BagItemType.CLEAN_ON:
                    SetImageAsClean(true);
                    break;
                case BagItemType.EMPTY:
                    SetImageAsEmpty();
                    break;
                case BagItemType.UNIT:
                    SetImageByUnitData();
                    break;
                case BagItemType.CURRENCY:
                    SetImageByCurrencyData();
                    break;
            }
        }

        public void UpdateNewMark()
        {
            if (NewMark != null)
            {
                // Reads m_Data without a null check, so Data must already be set.
                NewMark.gameObject.SetActive(m_Data.IsNew);
            }
        }

        private void SetImageByUnitData()
        {
            if (m_Data != null)
            {
                if (Icon != null)
                {
                    // With no image name the icon is hidden instead of keeping a stale sprite.
                    if (!string.IsNullOrEmpty(m_Data.Image))
                    {
                        Icon.gameObject.SetActive(true);
                        Icon.color = Color.white;					
						ContentResLoadManager.Instance.LoadImage(m_Data.Image, Icon, null);
                    }
                    else
                    {
                        Icon.gameObject.SetActive(false);
                    }
                } 

                if (RankImage != null)
                {
                    if (Data.Type == UICardItem.CardItemType.Equipment)
                    {
                        // Equipment rank comes from EquipInfo.Rarity shifted by RANK_IMAGE_OFFSET,
                        // while other units use Rarity directly.
                        SpriteManager.Instance.SetRankImage(RankImage.GetComponent<ImageSpriteLoader>(), m_Data.EquipInfo.Rarity + SpriteManager.Instance.RANK_IMAGE_OFFSET);
                        // Sibling index is 1 when a background exists and 0 otherwise. Unity UI
                        // draws later siblings on top, so a low index keeps this image beneath
                        // later elements. The equipment branch moves RankImage; the other branch
                        // moves Icon.
                        RankImage.transform.SetSiblingIndex(null != BackGround ? 1 : 0);	//behind text
                    }
                    else
                    {
                        SpriteManager.Instance.SetRankImage(RankImage.GetComponent<ImageSpriteLoader>(), m_Data.Rarity);
                        Icon.transform.SetSiblingIndex(null != BackGround ? 1 : 0);
                    }
                }

                if (ClassImage != null)
                {
                    if (Data.Type == UICardItem.CardItemType.Equipment)
                    {
                        ClassImage.gameObject.SetActive(false);
                    }
                    else
                    {
                        ClassImage.gameObject.SetActive(true);
                        SpriteManager.Instance.SetClassImage(ClassImage.GetComponent<ImageSpriteLoader>(), m_Data.ClassTypeObject);
                    }
                }

                // Set As sort None
                SetSortTypeText(BagUI.SortType.NONE);

                if (NewMark != null)
                {
                    NewMark.gameObject.SetActive(m_Data.IsNew);
                }

                if (Lock != null)
                {
                    Lock.gameObject.SetActive(m_Data.IsLock);
                }
            }

            // Runs even without data. Callers must apply ShowSellInfo or SetBlock after each
            // redraw to show these again.
            if (Mask != null)
            {
                Mask.gameObject.SetActive(false);
            }

            if (SellInfoRoot != null)
            {
                SellInfoRoot.gameObject.SetActive(false);
            }
        }

        public void SetSortTypeText( BagUI.SortType type )
        {
            // Any mode other than UNIT leaves the label untouched.
            if (ItemType == BagItemType.UNIT)
            {
                if(LV != null)
                {
                    if (LVBackround != null)
                    {
                        LVBackround.gameObject.SetActive(true);
                    }

                    switch (type)
                    {
                        case BagUI.SortType.SORT_BY_COST:
                            {
                                LV.color = SpriteManager.Instance.BAG_ITEM_SORT_TEXT_COLOR_RED;
                                // The cost, power and HP sorts each pick their own text colour and
                                // prefix, so the label names the value the grid is sorted by.
                                LV.text = string.Format("COST: {0}", m_Data.Cost.ToString());
                            }
                            break;
                        case BagUI.SortType.SORT_BY_POWER:
                            {
                                LV.color = SpriteManager.Instance.BAG_ITEM_SORT_TEXT_COLOR_YELLOW;
                                LV.text = string.Format("POW: {0}", m_Data.Power.ToString());
                            }
                            break;
                        case BagUI.SortType.SORT_BY_HP:
                            {
                                LV.color = SpriteManager.Instance.BAG_ITEM_SORT_TEXT_COLOR_GREEN;
                                LV.text = string.Format("HP: {0}", m_Data.HP.ToString());
                            }
                            break;
                        default:
                            {
                                LV.color = SpriteManager.Instance.BAG_ITEM_SORT_TEXT_COLOR_BLUE;

                                // A hero below its cap shows its level: level 12 with max 50 gives
                                // "LV: 12". A hero at its cap shows "MAX". Equipment always shows
                                // its level. Any other unit that is not a hero shows "MAX".
                                if(m_Data.IsHero && m_Data.Level < m_Data.MaxLevel)
                                {
                                    LV.text = string.Format("LV: {0}", m_Data.Level.ToString());                                        
                                }                               
                                else
                                {
                                    if(Data.Type == UICardItem.CardItemType.Equipment)
                                    {
                                        LV.text = string.Format("LV: {0}", m_Data.Level.ToString());   
                                    }
                                    else
                                    {
                                        LV.text = "MAX";
                                    }                                    
                                }                                
                            }
                            break;
                    }
                }
            }
        }

        private void SetImageByCurrencyData()
        {
            // Clearing first hides Icon as well, which is why the next line turns it back on.
            SetImageAsEmpty();
            Icon.gameObject.SetActive(true);
            ImageSpriteLoader iconLoader = Icon.GetComponent<ImageSpriteLoader>();

            if (iconLoader == null)
            {
                iconLoader = Icon.gameObject.AddComponent<ImageSpriteLoader>();
            }

            if (Data != null)
            {
                switch (Data.Type)
                {
                    case UICardItem.CardItemType.Gold:
                        SpriteManager.Instance.SetGoldIcon(iconLoader);
                        break;
                    case UICardItem.CardItemType.Soul:
                        SpriteManager.Instance.SetSoulIcon(iconLoader);
                        break;
                    case UICardItem.CardItemType.Crystal:
                        SpriteManager.Instance.SetCrystalIcon(iconLoader);
                        break;
                }

                // Need to set amount
                if (Data.Amount > 0 && LVBackround != null && LV != null)
                {
                    LVBackround.gameObject.SetActive(true);

                    if (LV != null)
                    {
                        // The text colour follows the currency, so a Soul amount uses the soul
                        // colour.
                        LV.text = string.Format("{0}", m_Data.Amount.ToString());

                        switch (Data.Type)
                        {
                            case UICardItem.CardItemType.Gold:
                                LV.color = SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_GOLD;
                                break;
                            case UICardItem.CardItemType.Soul:
                                LV.color = SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_SOUL;
                                break;
                            case UICardItem.CardItemType.Crystal:
                                LV.color = SpriteManager.Instance.BAG_ITEM_TEXT_COLOR_CRYSTAL;
                                break;
                        }
                    }
                }
            }
        }

        private void SetImageAsEmpty()
        {
            if (m_Images == null)
            {
                // LV, NewMark, Lock and SellInfoRoot are not Images in this array, so they are
                // handled separately below. LV's text is not cleared, only its background image.
                m_Images = new UnityEngine.UI.Image[] {Icon, RankImage, ClassImage, LVBackround, Mask };
            }

            foreach (UnityEngine.UI.Image image in m_Images)
            {
                if (image != null)
                {
                    image.gameObject.SetActive(false);
                }
            }

            if (NewMark != null)
            {
                NewMark.gameObject.SetActive(false);
            }

            if (Lock != null)
            {
                Lock.gameObject.SetActive(false);
            }

            if (Mask != null)
            {
                Mask.gameObject.SetActive(false);
            }

            if (SellInfoRoot != null)
            {
                SellInfoRoot.gameObject.SetActive(false);
            }
        }

        private void SetImageAsClean(bool on)
        {
            // Clearing first leaves only the clean icon visible.
            SetImageAsEmpty();

            Icon.gameObject.SetActive(true);
            ImageSpriteLoader cleanIconLoader = Icon.GetComponent<ImageSpriteLoader>();
            if (cleanIconLoader == null)
            {
                cleanIconLoader = Icon.gameObject.AddComponent<ImageSpriteLoader>();
            }

            // on chooses between the two clean-button sprites, just as selection does in
            // IsSelected.
            SpriteManager.Instance.SetCleanButtonImage(cleanIconLoader, on);
        }

        public void SetBlock(bool block, bool isLocked)
        {
            if (Mask != null)
            {
                // The mask and the usage text are inverse: block true shows the mask and hides the
                // text, and block false does the opposite.
                Mask.gameObject.SetActive(block);
            }

            if (UsedText != null) {
                UsedText.text = SSLocalization.Instance.GetString(isLocked ? "id_bagitem_locked" : "id_bagitem_using");
                UsedText.enabled = !block;
            }
        }

        /// <summary>
        /// Icon, LV and the sell panel are left as they are. The mask stays on only for items that
        /// cannot be sold.
        /// </summary>
        public void ShowSimplifiedInfo()
        {
            if (RankImage != null)
            {
                RankImage.gameObject.SetActive(false);
            }

            if (ClassImage != null)
            {
                ClassImage.gameObject.SetActive(false);
            }

            if (NewMark != null)
            {
                NewMark.gameObject.SetActive(false);
            }

            if (Lock != null)
            {
                Lock.gameObject.SetActive(false);
            }

            if (Mask != null && m_Data != null)
            {
                Mask.gameObject.SetActive(!m_Data.IsSellable);
            }
        }
    }
}
