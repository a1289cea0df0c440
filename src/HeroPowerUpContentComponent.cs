/*
 * Fills a content panel with localized text, a gold amount label and one BagItem instance for each
 * selected card, placed under the list object. Each call to SetSelectedItemList adds more items
 * and does not clear the ones already there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HeroPowerUpContentComponent : MonoBehaviour
	{
		[SerializeField]
		protected Text m_ContentText;

		[SerializeField]
		protected GameObject m_SelectedItemList;

		[SerializeField]
		protected Text m_GoldAmount;

		public void SetContentText(string text)
		{
			if(m_ContentText != null)
			{
				string localContent;
				// A string with no localization entry is shown as it is, so this takes both keys
				// and plain text.
				if(!SSLocalization.Instance.TryGetString(text, out localContent ))
				{
					localContent = text;
				}
				m_ContentText.text = localContent;
			}
		}
		public void SetGoldAmount(string text)
		{
			if (m_GoldAmount != null) {
				m_GoldAmount.text = text;
			}

		}
		public void SetSelectedItemList(List<UICardItem> selectedItemList)
		{
			if(null != selectedItemList && m_SelectedItemList != null)
			{
				for (int index = 0; index < selectedItemList.Count; index++) 
				{
					SetSelectedItem (selectedItemList[index]);
				}
			}
		}

		protected void SetSelectedItem(UICardItem selectedItem)
		{
			if(null != selectedItem && m_SelectedItemList != null)
			{
				// The prefab is loaded from Resources and a new instance is made for every card.
				GameObject itemPrefab = Instantiate(Resources.Load(string.Format("{0}BagItem", PathConfig.UI_PREFABS_PATH))) as GameObject;

				if(null != itemPrefab)
				{
					BagItem bagItem = itemPrefab.GetComponent<BagItem>();

					if(null != bagItem)
					{
						// Passing false keeps the prefab's local layout relative to the list
						// instead of its world position.
						itemPrefab.transform.SetParent(m_SelectedItemList.transform, false );

						bagItem.Data = selectedItem;

						if(null != bagItem.BackGround)
						{
							ImageSpriteLoader imageSprite = bagItem.BackGround.GetComponent<ImageSpriteLoader>();
							if(null != imageSprite)
							{
								imageSprite.SpriteName = "UI_Icon_Bg_120px";
							}
						}					
					}
				}
			}
		}
	}
}
