/*
 * Shows up to four stat modifiers of a hero's equipment, one row each with name, direction arrow
 * and value. Setting HeroInfo redraws; when the hero or its equipment is null, UpdateUI returns
 * and leaves the rows as they were.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EquipInfoContentUI : MonoBehaviour
    {
        private HeroInfo m_HeroInfo;

        public HeroInfo HeroInfo
        {
            set
            {
                m_HeroInfo = value;
                UpdateUI();
            }
        }

        public GameObject[] PropertyObjectList = new GameObject[4];
        public Text[] PropertyNameList = new Text[4];
        public Image[] PropertyArrowList = new Image[4];
        public Text[] PropertyValueList = new Text[4];

        public void UpdateUI()
        {
            if (m_HeroInfo == null || m_HeroInfo.EquipmentInfoObject == null)
            {
                return;
            }

            UpdatePropertyUI();
        }

        private void UpdatePropertyUI()
        {
            // All rows are hidden first, then one row is shown per property in list order.
            for (int i = 0; i < PropertyObjectList.Length; i++)
            {
                PropertyObjectList[i].SetActive(false);
            }

            if (m_HeroInfo != null && m_HeroInfo.EquipmentInfoObject != null)
            {
                if (m_HeroInfo.EquipmentInfoObject.FieldPropertyList != null)
                {
                    int index = 0;

                    foreach (EquipmentProperty property in m_HeroInfo.EquipmentInfoObject.FieldPropertyList)
                    {
                        PropertyObjectList[index].SetActive(true);

                        string localizedString;

                        SSLocalization.Instance.TryGetString(property.LocalizationID, out localizedString);

                        PropertyNameList[index].text = localizedString;

                        // Zero and positive amounts get the up arrow, negative ones the down
                        // arrow.
                        PropertyArrowList[index].sprite = SpriteManager.Instance.GetSprite(property.Amount >= 0 ? SpriteManager.Instance.UP_ARROW_IMAGE : SpriteManager.Instance.DOWN_ARROW_IMAGE);

                        // The sign is dropped because the arrow shows direction; a percentage of
                        // -0.15 shows "15%" and a flat 30 shows "30".
                        localizedString = string.Format("{0}{1}", property.IsPercentage ? Mathf.Abs(property.Amount) * 100 : Mathf.Abs(property.Amount), property.IsPercentage ? "%" : string.Empty);
                        PropertyValueList[index].text = localizedString;

                        index++;
                    }
                }
            }
        }
    }
}
