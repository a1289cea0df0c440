/*
 * Draws one material item's name, icon, rank, class, stars and lock state into the assigned UI
 * elements and lets the player flip the item's lock flag locally. Assigning ItemData redraws at
 * once, and SwitchLockStatus changes the item's own status and redraws. TempLock, set by the
 * owning page, lets IsLockChanged tell whether a server update is needed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ItemInfoUI : MonoBehaviour
    {
        private MaterialInfo m_ItemData = null;
        public MaterialInfo ItemData
        {
            get { return m_ItemData; }
            // Setting null leaves the old display in place, because UpdateUI does nothing without
            // data.
            set { m_ItemData = value; UpdateUI(); }
        }

        public Text Name;
        public Image Icon;
        public Image RankImage;
        public Image ClassImage;
        public Image LockImage;
        public HorizontalLayoutGroup StarGroup;

        public GameObject LockedButtonImage;
        public GameObject UnlockedButtonImage;

        /// <summary>
        /// Lock state when the owning page opened, used only by IsLockChanged.
        /// </summary>
        public bool TempLock = false;
        public bool IsLockChanged
        {
            get
            {
                // With no item there is nothing to sync, so the result is false. Example: TempLock
                // is true and one toggle unlocks the item, giving true; a second toggle gives
                // false.
                return ( m_ItemData == null ? false : ( TempLock != m_ItemData.IsLock ) );
            }
        }

        private void UpdateUI()
        {
            if (m_ItemData != null)
            {
                Name.text = ContentLocaleTable.GetUnitName((int)m_ItemData.ItemID);
                UIImageFormat.UIImageGrounp imageGroup = new UIImageFormat.UIImageGrounp();
                imageGroup.Icon = Icon;
                imageGroup.Rank = RankImage;
                imageGroup.Class = ClassImage;
                imageGroup.Stars = StarGroup;
                imageGroup.Lock = LockImage;
                UIImageFormat.UpdateImagesWithMaterialInfo(m_ItemData, imageGroup);

                // After the shared formatter has run, the rank and class images are forced visible
                // and their sprites set again from rarity and class type.
                if (RankImage != null)
                {
                    RankImage.gameObject.SetActive(true);
                    SpriteManager.Instance.SetRankImage(RankImage.GetComponent<ImageSpriteLoader>(), m_ItemData.Rarity);
                }
                if (ClassImage != null)
                {
                    ClassImage.gameObject.SetActive(true);
                    SpriteManager.Instance.SetClassImage(ClassImage.GetComponent<ImageSpriteLoader>(), m_ItemData.ClassTypeObject);
                }

                // Both button images must be assigned, and then exactly one of them is shown.
                if (null != LockedButtonImage && null != UnlockedButtonImage)
                {
                    LockedButtonImage.SetActive(m_ItemData.IsLock);
                    UnlockedButtonImage.SetActive(!m_ItemData.IsLock);
                }
            }
        }

        public void SwitchLockStatus()
        {
            if (m_ItemData != null)
            {
                // Changes the MaterialInfo object itself. TempLock is left alone, so IsLockChanged
                // reflects the toggle.
                m_ItemData.SetStatus(UnitInfo.Status.IsLocked, !m_ItemData.IsLock);
                UpdateUI();
                // The sound is picked from the state after the flip.
                AudioManager.Instance.PlaySound(m_ItemData.IsLock ? AudioManager.EventType.ClickUnitLocked : AudioManager.EventType.ClickUnitUnlocked, 1f, false, false);
            }
        }
    }
}
