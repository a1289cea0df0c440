/*
 * List entry for one store exchange offer. Setting Data stores the offer and refreshes the amount,
 * price, gold or soul icon and background image. ItemName, Cost and ID read the stored offer and
 * fall back to fixed values when there is none. A click raises OnCrystalExchangeClicked with the
 * item itself, so the owning page can read its offer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class CrystalExchangeItem : MonoBehaviour
	{
		public delegate void FnCrystalExchangeClicked(CrystalExchangeItem item);
		private StoreExchangeData m_Data;
		public Text Amount;
		public Text Prices;
		public Image Background;
		public Button Click;
		public GameObject Gold;
		public GameObject Soul;
		public FnCrystalExchangeClicked OnCrystalExchangeClicked;
	
		public string ItemName
		{
			get
			{
				if(null != m_Data)
				{
					// exchangeType 1 is soul and 2 is gold; any other type, or no data, gives an
					// empty string.
					if(m_Data.exchangeType == (int)ExchangeType.Soul)
					{
						return string.Format (SSLocalization.Instance.GetString("id_shop_page_ads_reward_content_soul"), m_Data.amount);	
					}
					else if(m_Data.exchangeType == (int)ExchangeType.Gold)
					{
						return string.Format (SSLocalization.Instance.GetString("id_shop_page_ads_reward_content_gold"), m_Data.amount);	
					}
				}
				return string.Empty;
			}
		}

		public int Cost
		{
			get
			{
				if(null != m_Data)
				{
					return m_Data.cost;
				}
				// Without data the cost defaults to 1.
				return 1;
			}
		}
		
		public uint ID
		{
			get
			{
				if(null != m_Data)
				{
					// The int id is cast to uint, the type the exchange request takes.
					return (uint)m_Data.id;
				}
				return 0;
			}
		}
		public StoreExchangeData Data
		{
			get
			{
				return m_Data;
			}
			
			set 
			{
				m_Data = value;
				UpdateUI ();
			}
		}
		
		private enum ExchangeType
		{
			Soul = 1,
			Gold = 2
		}
		
		public void UpdateUI()
		{
			if(null != m_Data)
			{	
				// Types other than gold or soul leave both icons as they were.
				switch((ExchangeType)m_Data.exchangeType)
				{
				case ExchangeType.Gold:
					Gold.SetActive (true);
					Soul.SetActive (false);
					break;
				case ExchangeType.Soul:
					Soul.SetActive (true);
					Gold.SetActive (false);
					break;
				}							
				
				if(null != Amount)
				{
					Amount.text = m_Data.amount.ToString ();
				}

				if(null != Prices)
				{
					Prices.text = m_Data.cost.ToString ();
				}
				
				if(null != Background)
				{
					string imageName = ContentManager.Instance.GetImageName(m_Data.image);
					// Once loaded, the image is resized to its sprite's native size.
					ContentResLoadManager.Instance.LoadImage (imageName, Background, (Image image) =>{	image.SetNativeSize ();} );
				}		
			}
		}
		
		public void OnExchangeClicked()
		{
			if (OnCrystalExchangeClicked != null) {
				OnCrystalExchangeClicked(this);		
			}
		}	
	}
}
