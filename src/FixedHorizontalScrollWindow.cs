/*
 * Pages a ScrollRect sideways one item at a time. Each item that takes part in layout is sized to
 * the window, so one item fills the view, and the content width is rebuilt from the children.
 * Changing CurrentItemIndex, directly or through ScrollLeftItem and ScrollRightItem, sets a new
 * horizontal target that FixedScrollWindow then animates toward. SetToItem jumps to an item at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Fixed Horizontal Scroll Window.
    /// </summary>
    public class FixedHorizontalScrollWindow : FixedScrollWindow
    {
        public override int CurrentItemIndex
        {
            get
            {
                return m_CurrentIntex;
            }

            protected set
            {
                // Requests made while a page move is still animating are dropped, so repeated
                // ScrollRightItem calls during one move advance only one item.
                if (!IsPageChanging)
                {
                    // Clamps to the last child index. With 5 children IndexCount is 4, so 6
                    // becomes 4 and -1 becomes 0. A clamped value equal to the current index
                    // starts no move.
                    var currentIntex = Mathf.Clamp(value, 0, IndexCount);
                    if (m_CurrentIntex != currentIntex)
                    {
                        m_CurrentIntex = currentIntex;
                        // Index times FixedScrollDelta gives the normalized x: with 5 children the
                        // delta is 0.25, so index 2 targets 0.5. Setting this property also
                        // records the origin and starts the animation.
                        HorizontalNormalPos = Mathf.Clamp01(CurrentItemIndex * FixedScrollDelta);
                    }
                }
            }
        }

        /// <summary>
        /// Each item that takes part in layout gets a minimum size equal to this window's rect, so
        /// the horizontal layout places exactly one item per view width.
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
            HorizontalLayoutGroup layout = this.ContentRect.GetComponent<HorizontalLayoutGroup>();
            if (layout == null)
            {
                layout = this.ContentRect.gameObject.AddComponent<HorizontalLayoutGroup>();
            }

            if (layout != null)
            {
                float spacing = layout.spacing;
                float width = 0.0f;
                // Each child adds its LayoutElement minimum width, or its own width when it has
                // none, plus one spacing. Three 300-wide items with spacing 10 give 930.
                for (int index = 0; index < ContentRect.childCount; ++index)
                {
                    RectTransform item = ContentRect.GetChild(index) as RectTransform;

                    if (item != null
                        && item.GetComponent<LayoutElement>())
                    {
                        width += item.GetComponent<LayoutElement>().minWidth + spacing;
                    }
                    else
                    {
                        width += item.sizeDelta.x + spacing;
                    }
                }

                RectTransform transformRect = this.transform as RectTransform;
                // The content is never narrower than the window itself.
                if (width < transformRect.rect.width)
                {
                    width = transformRect.rect.width;
                }

                this.ContentRect.sizeDelta = new Vector2(width, ContentRect.sizeDelta.y);
            }
        }

        public override void SetToItem(int index)
        {
            // The field is written before the property, so the property setter sees no change and
            // starts no animated move. The jump below then stands alone.
            m_CurrentIntex = Mathf.Clamp(index, 0, IndexCount);
            CurrentItemIndex = m_CurrentIntex;

            // Uses the unclamped index, but Clamp01 keeps the position within 0..1.
            float normalPos = Mathf.Clamp01(index * FixedScrollDelta);

            this.ScrollRect.horizontalNormalizedPosition = normalPos;
            // Keeping the target equal to the jumped-to position means the next move records this
            // position as its origin.
            m_TargetNormalPos.x = normalPos;
        }

        public void ScrollLeftItem()
        {
            CurrentItemIndex--;
        }

        public void ScrollRightItem()
        {
            CurrentItemIndex++;
        }

        private int m_CurrentIntex;
    } // Class: FixedHorizontalScrollWindow
}
