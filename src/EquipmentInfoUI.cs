/*
 * Shows one equipment item as a card with its name, lock state and up to four property rows, or a
 * no-equipment placeholder. UpdateUI(EquipmentInfo) wraps the equipment in a UICardItem and
 * assigns EquipData, whose setter redraws everything. SwitchLockStatus flips the locked status on
 * the equipment and redraws. IsLockChanged compares the current lock with TempLock, which is set
 * from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EquipmentInfoUI : MonoBehaviour
    {
        private UICardItem m_EquipData;

        public UICardItem EquipData
        {
            get
            {
                return m_EquipData;
            }
            set
            {
                m_EquipData = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// Lock state to compare against; this class never writes it.
        /// </summary>
        public bool TempLock;

        /// <summary>
        /// False with no equipment; otherwise true when TempLock differs from the item's current
        /// IsLock.
        /// </summary>
        public bool IsLockChanged
        {
            get
            {
                return EquipData != null ? (this.TempLock != EquipData.IsLock) : false;
            }
        }

        public Text EquipName;

        public BagItem EquipmentCard;

        public GameObject LockedButtonImage;
        public GameObject UnlockedButtonImage;
        public GameObject NoEquipmentTitle;
        public GameObject NoEquipmentText;
        public GameObject NoEquipmentImage;

        public GameObject[] PropertyObjectList = new GameObject[4];
        public Text[] PropertyNameList = new Text[4];
        public Image[] PropertyArrowList = new Image[4];
        public Text[] PropertyValueList = new Text[4];

        /// <summary>
        /// Null equipment leaves EquipData null, which shows the placeholder and clears the name
        /// and card.
        /// </summary>
        public void UpdateUI(EquipmentInfo equipInfo)
        {
            UICardItem item = null;
            if (equipInfo != null)
            {
                item = new UICardItem();
                item.Type = UICardItem.CardItemType.Equipment;
                item.EquipInfo = equipInfo;
            }

            EquipData = item;
        }

        public void SwitchLockStatus()
        {
            if (EquipData != null && EquipData.EquipInfo != null)
            {
                // The sound is chosen after the redraw, so it matches the new lock state.
                EquipData.EquipInfo.SetStatus(UnitInfo.Status.IsLocked, !EquipData.IsLock);
                UpdateUI();

                AudioManager.Instance.PlaySound(EquipData.IsLock ? AudioManager.EventType.EquipmentLock : AudioManager.EventType.EquipmentUnlock);
            }
        }

        private void UpdateUI()
        {
            // The card's equip-state indicator is switched off on every redraw.
            this.EquipmentCard.ActiveEquipState = false;
            if (EquipData == null)
            {
                EquipName.text = string.Empty;
                EquipmentCard.ItemType = BagItem.BagItemType.EMPTY;
            }
            else
            {
                EquipmentInfo equipInfo = this.EquipData.EquipInfo;
                // A card item without EquipInfo keeps the previous name and card data.
                if (equipInfo != null)
                {
                    EquipName.text = ContentLocaleTable.GetUnitName((int)equipInfo.ItemID);
                    EquipmentCard.Data = EquipData;
                }
            }

            UpdatePropertyUI();

            if(null != NoEquipmentTitle && null != NoEquipmentText && null != NoEquipmentImage)
            {
                NoEquipmentTitle.SetActive(EquipData == null);
                NoEquipmentText.SetActive(EquipData == null);
                NoEquipmentImage.SetActive(EquipData == null);
            }

            // With no equipment the lock buttons are left as they were.
            if (EquipData != null && null != LockedButtonImage && null != UnlockedButtonImage)
            {
                bool locked = EquipData.IsLock;
                LockedButtonImage.SetActive(locked);
                UnlockedButtonImage.SetActive(!locked);
            }
        }

        private void UpdatePropertyUI()
        {
            // All rows are hidden first, then one row is shown per property in list order.
            for (int i = 0; i < PropertyObjectList.Length; i++)
            {
                PropertyObjectList[i].SetActive(false);
            }

            if (this.EquipData != null && this.EquipData.EquipInfo != null)
            {
                if (this.EquipData.EquipInfo.FieldPropertyList != null)
                {
                    int index = 0;

                    foreach (EquipmentProperty property in this.EquipData.EquipInfo.FieldPropertyList)
                    {
                        PropertyObjectList[index].SetActive(true);

                        string localizedString;

                        SSLocalization.Instance.TryGetString(property.LocalizationID, out localizedString);

                        PropertyNameList[index].text = localizedString;

                        PropertyArrowList[index].sprite = SpriteManager.Instance.GetSprite(property.Amount >= 0 ? SpriteManager.Instance.UP_ARROW_IMAGE : SpriteManager.Instance.DOWN_ARROW_IMAGE);

                        // The sign is dropped because the arrow shows direction; a percentage of
                        // 0.2 shows "20%".
                        localizedString = string.Format("{0}{1}", property.IsPercentage ? Mathf.Abs(property.Amount) * 100 : Mathf.Abs(property.Amount), property.IsPercentage ? "%" : string.Empty);
                        PropertyValueList[index].text = localizedString;

                        index++;
                    }
                }
            }
        }
    }
}
