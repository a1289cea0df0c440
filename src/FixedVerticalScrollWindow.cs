/*
 * Pages a ScrollRect vertically one item at a time, mirroring the horizontal window. Items are
 * sized to the window so each fills the view, and the content height is rebuilt from the children.
 * Index changes set a vertical target that FixedScrollWindow animates toward. A normalized y of 1
 * is the top, so index 0 maps to 1 and the last index maps to 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Fixed Vertical Scroll Window.
    /// </summary>
    public class FixedVerticalScrollWindow : FixedScrollWindow
    {
        public override int CurrentItemIndex
        {
            get
            {
                return m_CurrentIntex;
            }

            protected set
            {
                // Index changes are ignored while a move is still animating.
                if (!IsPageChanging)
                {
                    // Clamped to 0..IndexCount. A value equal to the current index starts no move.
                    var currentIntex = Mathf.Clamp(value, 0, IndexCount);
                    if (m_CurrentIntex != currentIntex)
                    {
                        m_CurrentIntex = currentIntex;
                        // Counts from the bottom: with 5 children, index 1 gives (4 - 1) * 0.25 =
                        // 0.75.
                        VerticalNormalPos = Mathf.Clamp01((IndexCount - CurrentItemIndex) * FixedScrollDelta);
                    }
                }
            }
        }

        /// <summary>
        /// Items that take part in layout get the window's full size as their minimum, so one item
        /// fills the view height.
        /// </summary>
        public override GameObject CreateItem()
        {
            GameObject go = base.CreateItem();

            if (go != null)
            {
                LayoutElement element = go.GetComponent<LayoutElement>();
                if (element != null && element.ignoreLayout == false)
                {
                    RectTransform rectTransform = this.transform as RectTransform;
                    element.minWidth = rectTransform.rect.width;
                    element.minHeight = rectTransform.rect.height;
                    RectTransform itemRect = go.transform as RectTransform;
                    itemRect.sizeDelta = new Vector2(element.minWidth, element.minHeight);
                }
            }

            return go;
        }

        public override void UpdateContentRectSize()
        {
            VerticalLayoutGroup layout = this.ContentRect.GetComponent<VerticalLayoutGroup>();
            if(layout == null)
            {
                layout = this.ContentRect.gameObject.AddComponent<VerticalLayoutGroup>();
            }

            if(layout != null)
            {
                float spacing = layout.spacing;
                float height = 0.0f;
                // Each child adds its LayoutElement minimum height, or its own height without one,
                // plus one spacing. Four 200-high items with spacing 5 give 820.
                for(int index = 0; index < ContentRect.childCount; ++index)
                {
                    RectTransform item = ContentRect.GetChild(index) as RectTransform;

                    if(item != null 
                        && item.GetComponent<LayoutElement>())
                    {
                        height += item.GetComponent<LayoutElement>().minHeight + spacing;
                    }
                    else
                    {
                        height += item.sizeDelta.y + spacing;
                    }
                }

                RectTransform transformRect = this.transform as RectTransform;
                // The content is never shorter than the window itself.
                if(height < transformRect.rect.height)
                {
                    height = transformRect.rect.height;
                }

                this.ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, height);
            }
        }

        public override void SetToItem(int index)
        {
            // The field is assigned first, so the property setter sees no change and starts no
            // animation. The position is set directly below.
            m_CurrentIntex = Mathf.Clamp(index, 0, IndexCount);
            CurrentItemIndex = m_CurrentIntex;

            // Uses the same mapping as the setter: with 5 children, index 1 gives 1 - 0.25 = 0.75.
            // Out-of-range indexes are held within 0..1.
            float normalPos = Mathf.Clamp01(1.0f - index * FixedScrollDelta);

            this.ScrollRect.verticalNormalizedPosition = normalPos;
            m_TargetNormalPos.y = normalPos;
        }

        /// <summary>
        /// Moving up lowers the index, which raises the normalized y.
        /// </summary>
        public void ScrollUpItem()
        {
            CurrentItemIndex--;
        }

        public void ScrollDownItem()
        {
            CurrentItemIndex++;
        }

        private int m_CurrentIntex;

    } // Class: FixedVerticalScrollWindow
}
