/*
 * Base for windows that move exactly one item per step. User dragging on the ScrollRect is
 * switched off, so motion comes only from the target positions that subclasses set. Setting
 * HorizontalNormalPos or VerticalNormalPos saves the previous target as origin, fills the other
 * axis from the current scroll position and sets IsPageChanging. OnGUI then steps the ScrollRect
 * toward the target. On arrival it clears the flag and, after 0.1 seconds, raises
 * OnPageIndexChanged with target minus origin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Fixed Scroll Window: Slide smoothly ONLY ONE item when scroll happens by user operation.
    /// </summary>
    public abstract class FixedScrollWindow : ScrollWindow
    {
        public int IndexCount
        {
            get
            {
                // Highest valid item index: the child count minus one, and 0 for both one and zero
                // children.
                return this.ContentRect.childCount > 0 ? this.ContentRect.childCount - 1 : 0;
            }
        }

        public virtual int CurrentItemIndex { get; protected set; }

        public bool IsPageChanging { get; protected set; }

        public float FixedScrollDelta
        {
            get
            {
                // Normalized distance between neighboring items. Five children give 0.25, while
                // one child or none gives 1.
                return this.ContentRect.childCount > 1 ? 1.0f / (this.ContentRect.childCount - 1) : 1.0f;
            }
        }

        public float HorizontalNormalPos
        {
            get
            {
                return m_TargetNormalPos.x;
            }
            protected set
            {
                m_OriginNormalPos = m_TargetNormalPos;
                m_TargetNormalPos.x = value;
                m_TargetNormalPos.y = ScrollRect.normalizedPosition.y;
                IsPageChanging = true;
            }
        }

        public float VerticalNormalPos
        {
            get
            {
                return m_TargetNormalPos.y;
            }
            protected set
            {
                m_OriginNormalPos = m_TargetNormalPos;
                m_TargetNormalPos.y = value;
                m_TargetNormalPos.x = ScrollRect.normalizedPosition.x;
                IsPageChanging = true;
            }
        }

        void Start()
        {
            this.ScrollRect.horizontal = false;
            this.ScrollRect.vertical = false;

            this.ScrollRect.onValueChanged.AddListener(this.OnValueChange);
        }

        void OnGUI()
        {
            if (IsPageChanging)
            {
                // FixedScrollSpeed is in normalized units per second, so at 1 a one-item step of
                // 0.25 takes about a quarter second.
                ScrollRect.normalizedPosition = Vector2.MoveTowards(ScrollRect.normalizedPosition, m_TargetNormalPos, FixedScrollSpeed * Time.deltaTime);

                // Within this tolerance the move counts as finished. The flag is cleared only
                // here, and clearing it is what unblocks new index changes in the subclasses.
                if ((m_TargetNormalPos - ScrollRect.normalizedPosition).magnitude < 0.00001f)
                {
                    StartCoroutine(UpdateUI());
                    IsPageChanging = false;
                }
            }
        }

        IEnumerator UpdateUI()
        {
            yield return new WaitForSeconds(0.1f);

            if (OnPageIndexChanged != null)
            {
                // Reports the displacement of the finished move. For example, a step right from
                // 0.25 to 0.5 reports (0.25, 0).
                OnPageIndexChanged(m_TargetNormalPos - m_OriginNormalPos);
            }
        }


        public float FixedScrollSpeed = 1f;

        protected Vector2 m_OriginNormalPos = Vector2.zero;
        protected Vector2 m_TargetNormalPos = Vector2.zero;

    } // Class: FixedScrollWindow
}
