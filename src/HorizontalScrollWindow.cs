/*
 * Horizontal form of ScrollWindow that sizes its items and its content along the x axis.
 * CreateItem fixes a new item's size, UpdateContentRectSize sets the content width to the
 * children's widths plus spacing but never narrower than this window, and SetToItem jumps to the
 * left end.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	/// <summary>
	/// 水平滑动的
	/// </summary>
    public class HorizontalScrollWindow : ScrollWindow
    {
		public HorizontalScrollWindow()
		{

		}

		/// <summary>
		/// 创建Item
		/// </summary>
		/// <returns></returns>
		public override GameObject CreateItem()
		{
			// Items with a LayoutElement that takes part in layout start at its minimum size where
			// one is set, so the width summed in UpdateContentRectSize matches the placed item.
			GameObject itemGameObject = base.CreateItem();
			if(itemGameObject != null)
			{
				LayoutElement element = itemGameObject.GetComponent<LayoutElement>();
				if(element != null && !element.ignoreLayout)
				{
					RectTransform trans = itemGameObject.transform as RectTransform; 
					trans.sizeDelta = new Vector2(element.minWidth >= 0f ? element.minWidth : trans.sizeDelta.x, element.minHeight >= 0f ? element.minHeight : trans.sizeDelta.y);
				}
			}
			return itemGameObject;
		}

		/// <summary>
		/// 更新区域大小
		/// </summary>
		public override void UpdateContentRectSize()
		{
			// The group is added if missing, so its spacing can be read below.
			HorizontalLayoutGroup group = this.ContentRect.GetComponent<HorizontalLayoutGroup>();
			if( null == group )
			{
				group = this.ContentRect.gameObject.AddComponent<HorizontalLayoutGroup>();
			}
			if(group != null)
			{
				float spacing = group.spacing;
				float maxWidth = 0f;
				for(int i=0; i<this.ContentRect.childCount; i++)
				{
					RectTransform child = this.ContentRect.GetChild(i) as RectTransform;
					if(child != null && child.GetComponent<LayoutElement>())
					{
						float minWidth = child.GetComponent<LayoutElement>().minWidth;
						// A LayoutElement's minWidth is -1 when unset, so a negative value falls
						// back to the child's sizeDelta width.
						maxWidth += (minWidth >= 0f ? minWidth : child.sizeDelta.x) + spacing;
					}
					else
					{
						maxWidth += child.sizeDelta.x + spacing;
					}
				}
				// Removes the spacing added after the last child, e.g. three children 100 wide
				// with spacing 10 give 330 - 10 = 320.
				maxWidth -= spacing;

				RectTransform scrollRectContentTrans = this.transform as RectTransform;
				// Content narrower than the window is widened to the window, so 320 inside a
				// 400-wide window becomes 400.
				if(maxWidth < scrollRectContentTrans.rect.width)
				{
					maxWidth = scrollRectContentTrans.rect.width;
				}
				ContentRect.sizeDelta = new Vector2(maxWidth, ContentRect.sizeDelta.y);
			}
		}

		public override void SetToItem(int index)
		{
			// Sets horizontalNormalizedPosition to 0, the left end.
			this.ScrollRect.horizontalNormalizedPosition = 0;
		}
    }
}
