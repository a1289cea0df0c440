/*
 * Shows one in-app purchase product, with its localized name, its price text and a background
 * image, and passes clicks to OnItemClick with that product. Assigning Info redraws the item at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class IAPItem : MonoBehaviour
    {
        private StoreIAPProduct m_Info;
        public StoreIAPProduct Info
        {
            get
            {
                return m_Info;
            }
            set
            {
                m_Info = value;
                UpdateUI();
            }
        }

        public Text Amount = null;
        public Text Prices = null;
        public Image Background = null;
        public Button Click = null;
        public System.Action<StoreIAPProduct> OnItemClick = null;

        public void UpdateUI()
        {
            // Does nothing while Info is null. Text fields are filled only when assigned.
            if (m_Info != null)
            {
                if (Amount != null)
                {
					Amount.text = ContentLocaleTable.GetIAPName(m_Info.ProductID);
                }

                if (Prices != null)
                {
                    Prices.text = m_Info.IAPPrice;
                }

                string path = ContentManager.Instance.GetImageName(m_Info.ImageID);
                // The image loads through ContentResLoadManager, and the load callback resizes it
                // to its native size.
                ContentResLoadManager.Instance.LoadImage(path, Background, delegate(Image image)
                    {
                       image.SetNativeSize();
                    }
                );
            }
        }

        public void OnClick()
        {
            // A click is passed on only when both a product and a handler are set.
            if (Info != null && OnItemClick != null)
            {
                OnItemClick(Info);
            }
        }
    }

}
