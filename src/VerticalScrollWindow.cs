/*
 * A vertical scroll view that sizes its content area from its children, shows up and down arrows
 * while more content lies in each direction, and jumps to a given item. UpdateContentRectSize
 * computes the content height from the layout group's padding, its spacing and each child's
 * height. Update compares that size with the window every frame to toggle the arrows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class VerticalScrollWindow : ScrollWindow
    {      
        public GameObject UpArrow;
        public GameObject DownArrow;

        private RectTransform m_Rect = null;

        public VerticalScrollWindow()
            : base()
        { }

        /// <summary>
        /// True when the content is taller than this window. The RectTransform is cached on first
        /// use, and the property returns false when there is none.
        /// </summary>
        public bool IsContentRectBigger
        {
            get
            {
                if (m_Rect == null)
                {
                    m_Rect = transform as RectTransform;
                }

                return m_Rect != null ? ContentRect.sizeDelta.y > m_Rect.sizeDelta.y : false;
            }
        }

        private void Update()
        {
            if (UpArrow != null)
            {
                // A normalized position of 1 is the top and 0 the bottom, so the up arrow hides at
                // the top and the down arrow at the bottom.
                UpArrow.SetActive(IsContentRectBigger && ScrollRect.verticalNormalizedPosition < 1.0f);
            }

            if (DownArrow != null)
            {
                DownArrow.SetActive(IsContentRectBigger && ScrollRect.verticalNormalizedPosition > 0.0f);
            }
        }

        public override void UpdateContentRectSize()
        {
            VerticalLayoutGroup layoutGroup = ContentRect.GetComponent<VerticalLayoutGroup>();
            if (layoutGroup == null)
            {
                // A layout group is added when missing, so padding and spacing have defined values
                // for the sum below.
                layoutGroup = ContentRect.gameObject.AddComponent<VerticalLayoutGroup>();
                layoutGroup.CalculateLayoutInputVertical();
                layoutGroup.SetLayoutVertical();
            }
            if (layoutGroup != null)
            {
                float spacing = layoutGroup.spacing;

                float height = 0.0f + layoutGroup.padding.top + layoutGroup.padding.bottom;
                for (int i = 0; i < ContentRect.childCount; ++i)
                {
                    RectTransform childRect = ContentRect.GetChild(i) as RectTransform;
                    if (childRect != null && childRect.GetComponent<LayoutElement>())
                    {
                        float minHeight = childRect.GetComponent<LayoutElement>().minHeight;
                        // A LayoutElement's minHeight is used when set. Unity uses -1 for unset,
                        // which falls back to the child's own height.
                        height += (minHeight >= 0f ? minHeight : childRect.sizeDelta.y) + spacing;
                    }
                    else if (childRect != null && childRect.GetComponent<Text>())
                    {
                        height += childRect.GetComponent<Text>().preferredHeight + spacing;
                    }
                    else
                    {
                        height += childRect.sizeDelta.y + spacing;
                    }
                }
                // Drops the spacing added after the last child. For example, padding 10 and 10,
                // spacing 5 and three children 100 high give 20 + 3 × 105 − 5 = 330.
                height -= spacing;

                RectTransform rectTransform = transform as RectTransform;
                // The content is never shorter than the window, so an empty or short list still
                // fills the view.
                if (height < rectTransform.rect.height)
                {
                    height = rectTransform.rect.height;
                }

                ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, height);
            }
        }

        public override void SetToItem(int index)
        {
            if (ContentRect.childCount > 1)
            {
                // Maps the first child to the top and the last to the bottom. With 5 children,
                // index 2 gives 1 − 2/4 = 0.5. The index is not clamped here.
                ScrollRect.verticalNormalizedPosition = 1.0f - (((float)index) / (ContentRect.childCount - 1));
            }
            else
            {
                ScrollRect.verticalNormalizedPosition = 1.0f;
            }
        }

        public override void OnValueChange(Vector2 normalPosition)
        {
            base.OnValueChange(normalPosition);

            if (ScrollRect.verticalScrollbar != null)
            {
                // Forces the scrollbar handle size back to 0 after every value change, once the
                // base handler has run.
                ScrollRect.verticalScrollbar.size = 0.0f;
            }
        }
    }
}
