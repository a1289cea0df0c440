/*
 * Scroll window whose content is a grid. Items keep their own LayoutElement minimum size, and the
 * content height is recomputed from the number of rows. The height is rebuilt only when the grid
 * uses a fixed column count. SetToItem returns to the top-left corner whatever the index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Grid Scroll Window.
    /// </summary>
    public class GridScrollWindow : ScrollWindow
    {
        public RectTransform Mask;

        public GridLayoutGroup GridLayoutGroud
        {
            get
            {
                // Searches the children on every access, with no caching.
                return GetComponentInChildren<GridLayoutGroup>();
            }
        }

        public override GameObject CreateItem()
        {
            GameObject go = base.CreateItem();
            if (go != null)
            {
                LayoutElement element = go.GetComponent<LayoutElement>();
                // Items are sized from their own LayoutElement minimums rather than from the
                // window.
                if (element != null && element.ignoreLayout == false)
                {
                    RectTransform itemRect = go.transform as RectTransform;
                    itemRect.sizeDelta = new Vector2(element.minWidth, element.minHeight);
                }
            }

            return go;
        }

        public override void UpdateContentRectSize()
        {
            GridLayoutGroup layout = this.ContentRect.GetComponent<GridLayoutGroup>();
            if (layout == null)
            {
                layout = this.ContentRect.gameObject.AddComponent<GridLayoutGroup>();
            }

            if (layout != null
                && layout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                int rowCount = 0;
                int colCount = layout.constraintCount;
                // Rounds the row count up: 7 items in 3 columns give 2 full rows plus a partial
                // one, so 3 rows.
                if (ContentRect.childCount % colCount > 0)
                {
                    rowCount = ContentRect.childCount / colCount + 1;
                }
                else
                {
                    rowCount = ContentRect.childCount / colCount;
                }

                RectTransform transformRect = this.transform as RectTransform;
                // Adds one spacing per row plus one extra. Cell height 100 and spacing 10 over 3
                // rows give 110 * 3 + 10 = 340, which is raised to the window height if smaller.
                float height = (layout.cellSize.y + layout.spacing.y) * rowCount + layout.spacing.y;
                if (height < transformRect.rect.height)
                {
                    height = transformRect.rect.height;
                }

                this.ContentRect.sizeDelta = new Vector2(this.ContentRect.sizeDelta.x, height);

                this.OnValueChanged(Vector2.zero);
            }
        }

        public override void SetToItem(int index)
        {
            // Ignores the index and moves to the top-left, normalized (0, 1).
            this.ScrollRect.normalizedPosition = new Vector2(0.0f, 1.0f);
        }

        public void OnValueChanged(Vector2 offset)
        {
        }

    }
}
