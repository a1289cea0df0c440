using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The tutorial mask, on the child "Mask" of the UIPageManager. It darkens the whole mask area
    /// except a hole over Target: four Images (top, bottom, left, right) are laid out around the
    /// hole, so a tap inside the hole reaches the target and any other tap is blocked. Without a
    /// target the cover is closed.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class CustomMask : MonoBehaviour
    {
        private static readonly string[] BLOCK_NAMES = { "Top", "Bottom", "Left", "Right" };

        [SerializeField]
        private Color m_MaskColor = new Color(0f, 0f, 0f, 0.6f);

        private RectTransform[] m_Blocks;

        /// <summary>
        /// When set, the hole follows the target every frame (a target on a moving page or list).
        /// </summary>
        public bool AlwaysUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// The object the hole is cut around; Render applies it.
        /// </summary>
        public GameObject Target
        {
            get;
            set;
        }

        void LateUpdate()
        {
            if (AlwaysUpdate)
            {
                Render();
            }
        }

        /// <summary>
        /// Places the hole over the target's rectangle, in this mask's local space, clamped to the
        /// mask area, and lays the four cover blocks around it.
        /// </summary>
        public void Render()
        {
            RectTransform maskRect = transform as RectTransform;
            if (maskRect == null)
            {
                return;
            }

            Rect area = maskRect.rect;
            // An empty hole in the middle: the blocks then cover the whole area.
            Rect hole = new Rect(area.center.x, area.center.y, 0f, 0f);

            RectTransform targetRect = (Target != null) ? Target.transform as RectTransform : null;
            if (targetRect != null)
            {
                Vector3[] corners = new Vector3[4];
                targetRect.GetWorldCorners(corners);

                Vector2 min = maskRect.InverseTransformPoint(corners[0]);
                Vector2 max = min;
                for (int i = 1; i < corners.Length; ++i)
                {
                    Vector2 p = maskRect.InverseTransformPoint(corners[i]);
                    min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                    max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                }

                min.x = Mathf.Clamp(min.x, area.xMin, area.xMax);
                min.y = Mathf.Clamp(min.y, area.yMin, area.yMax);
                max.x = Mathf.Clamp(max.x, area.xMin, area.xMax);
                max.y = Mathf.Clamp(max.y, area.yMin, area.yMax);
                hole = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
            }

            InitBlocks(maskRect);
            // Top and bottom span the full width; left and right fill the band beside the hole.
            SetBlock(m_Blocks[0], maskRect, area.xMin, hole.yMax, area.xMax, area.yMax);
            SetBlock(m_Blocks[1], maskRect, area.xMin, area.yMin, area.xMax, hole.yMin);
            SetBlock(m_Blocks[2], maskRect, area.xMin, hole.yMin, hole.xMin, hole.yMax);
            SetBlock(m_Blocks[3], maskRect, hole.xMax, hole.yMin, area.xMax, hole.yMax);
        }

        /// <summary>
        /// Uses the children named Top, Bottom, Left and Right when the prefab has them, and
        /// creates the missing ones as Images of the mask colour.
        /// </summary>
        private void InitBlocks(RectTransform maskRect)
        {
            if (m_Blocks == null)
            {
                m_Blocks = new RectTransform[BLOCK_NAMES.Length];
            }

            for (int i = 0; i < BLOCK_NAMES.Length; ++i)
            {
                if (m_Blocks[i] != null)
                {
                    continue;
                }

                Transform child = maskRect.Find(BLOCK_NAMES[i]);
                RectTransform block = (child != null) ? child as RectTransform : null;
                if (block == null)
                {
                    GameObject blockObj = new GameObject(BLOCK_NAMES[i]);
                    block = blockObj.AddComponent<RectTransform>();
                    block.SetParent(maskRect, false);
                    block.localScale = Vector3.one;
                }

                if (block.GetComponent<Image>() == null)
                {
                    Image image = block.gameObject.AddComponent<Image>();
                    image.color = m_MaskColor;
                }

                m_Blocks[i] = block;
            }
        }

        /// <summary>
        /// Anchored at the mask's pivot with a bottom-left pivot, so the anchored position is the
        /// block's lower-left corner in the mask's local space.
        /// </summary>
        private static void SetBlock(RectTransform block, RectTransform maskRect, float xMin, float yMin, float xMax, float yMax)
        {
            block.anchorMin = maskRect.pivot;
            block.anchorMax = maskRect.pivot;
            block.pivot = Vector2.zero;
            block.anchoredPosition = new Vector2(xMin, yMin);
            block.sizeDelta = new Vector2(Mathf.Max(0f, xMax - xMin), Mathf.Max(0f, yMax - yMin));
        }
    }
}
