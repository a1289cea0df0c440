/*
 * Fills a sell confirmation panel: a message that is localized when a translation exists, gold and
 * soul amount labels with their own visibility toggles, and a row of bag item icons built for the
 * selected cards. Each setter does nothing when its bound object is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace GalriVo.Inverse
{
	public class SellItemContentComponent : MonoBehaviour 
	{
		//=========================
		// Serialize Object Bindings
		//=========================
		[SerializeField] 
		protected Text m_ContentText;
		
		[SerializeField] 
		protected Text m_GoldAmount;
		
		[SerializeField] 
		protected Text m_SoulAmount;
		
		[SerializeField] 
		protected GameObject m_Gold;
		
		[SerializeField] 
		protected GameObject m_Soul;
		
		[SerializeField] 
		protected GameObject m_SelectedItemList;

		public void SetContentText(string text)
		{
			if (m_ContentText != null)
			{
				string localizedText;
				// When the lookup fails the given text is shown as is, so plain text works as well
				// as a localization key.
				if (!SSLocalization.Instance.TryGetString(text, out localizedText))
				{
					localizedText = text;
				}
				m_ContentText.text = localizedText;
			}
		}

		public void SetGoldAmount(string text)
		{
			if(m_GoldAmount != null)
			{
				m_GoldAmount.text = text;
			}
		}

		public void SetSoulAmount(string text)
		{
			if(m_SoulAmount != null)
			{
				m_SoulAmount.text = text;
			}
		}

		public void SetSelectedItemList(List<UICardItem> selectedItemList)
		{
			if(selectedItemList != null && m_SelectedItemList != null)
			{
				// Icons are appended to whatever children the list already holds; nothing here
				// removes earlier ones.
				for(int i = 0; i < selectedItemList.Count; ++i)
				{
					SetSelectedItem(selectedItemList[i]);
				}
			}
		}
		
		protected void SetSelectedItem(UICardItem selectedItem)
		{
			if(selectedItem != null && m_SelectedItemList != null)
			{
				// A fresh BagItem prefab is loaded and instantiated for each card. Passing false
				// to SetParent keeps the prefab's local layout inside the list.
				GameObject bagItemObject = Instantiate(Resources.Load(string.Format("{0}BagItem",PathConfig.UI_PREFABS_PATH))) as GameObject;
				if (bagItemObject != null) 
				{
					var bagItem = bagItemObject.GetComponent<BagItem>();
					
					if (bagItem != null) 
					{
						bagItemObject.transform.SetParent(m_SelectedItemList.transform,false);
						bagItem.Data = selectedItem;

						if(bagItem.BackGround != null)
						{
							var imageLoader = bagItem.BackGround.GetComponent<ImageSpriteLoader>();

							if(imageLoader != null)
							{
								// Every icon in this panel gets the same fixed background sprite
								// name, whatever its card type.
								imageLoader.SpriteName = "UI_Icon_Bg_120px";
							}
						}
					}
				}
			}
		}

		public void EnableSoldGoldAndSoulUI(bool enableGold,bool enableSoul)
		{
			if(null != m_Gold)
			{
				m_Gold.SetActive (enableGold);
			}
			if(null != m_Soul)
			{
				m_Soul.SetActive (enableSoul);
			}
		}
	}
}
