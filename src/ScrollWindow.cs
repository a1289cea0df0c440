/*
 * An abstract base for scrolling lists built on a ScrollRect. CreateItem clones ItemTemplate into
 * the content rect and tracks it in m_Items. Every change asks UpdateWindow for a resize, and the
 * resize runs one frame later, after layout, by calling the subclass's UpdateContentRectSize.
 * Requests made while a resize is pending merge into that single coroutine. Subclasses supply
 * sizing and SetToItem, and can override OnValueChange and CreateItem.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(ScrollRect))]
    public abstract class ScrollWindow : MonoBehaviour
    {
        #region Private Member
        private ScrollRect m_ScrollRect;
        private Coroutine m_UpdateWindow;
        #endregion

        #region Public Member
        public GameObject ItemTemplate;
        public delegate void FnOnPageIndexChanged(Vector2 scrollNormal);
        public FnOnPageIndexChanged OnPageIndexChanged;
        #endregion

        #region Property
        /// <summary>
        /// The first access caches the ScrollRect and registers OnValueChange, and it does this
        /// only once, because later reads see the cached value.
        /// </summary>
        public ScrollRect ScrollRect
        {
            get
            {
                if (m_ScrollRect == null)
                {
                    m_ScrollRect = GetComponent<ScrollRect>();
                    m_ScrollRect.onValueChanged.AddListener(OnValueChange);
                }
                return m_ScrollRect;
            }
        }

        /// <summary>
        /// If the ScrollRect has no content, a new "Content" object is created and assigned; it is
        /// not parented here.
        /// </summary>
        public RectTransform ContentRect
        {
            get
            {
                if (ScrollRect.content == null)
                {
                    GameObject gContent = new GameObject("Content");
                    ScrollRect.content = gContent.AddComponent<RectTransform>();
                }
                return ScrollRect.content;
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the tracked list through it.
        /// </summary>
        public GameObject[] Items
        {
            get { return m_Items.ToArray(); }
        }
        #endregion

        protected List<GameObject> m_Items = new List<GameObject>();

        #region Interface
        void Start()
        {
            UpdateWindow();
        }
        void OnEnable()
        {
            // A resize that was stopped by deactivation is queued again.
            if (m_UpdateWindow != null)
            {
                m_UpdateWindow = null;
                UpdateWindow();
            }
        }
        public abstract void UpdateContentRectSize();
        /// <summary>
        /// This requires a template that has a RectTransform; the method returns null when one is
        /// missing.
        /// </summary>
        public virtual GameObject CreateItem()
        {
            GameObject go = null;
            if(ItemTemplate != null && ContentRect != null && ItemTemplate.GetComponent<RectTransform>() != null)
            {
                go = GameObject.Instantiate<GameObject>(ItemTemplate);
                if(go != null)
                {
                    go.transform.SetParent(ContentRect);
                    go.transform.localScale = Vector3.one;
                    m_Items.Add(go);
                    UpdateWindow();
                }
            }
            return go;
        }
        public void ClearItems()
        {
            foreach (var item in m_Items)
            {
                // Detaching first matters because Destroy is deferred, so otherwise the item would
                // stay in the content hierarchy for the rest of the frame.
                item.transform.SetParent(null);
                GameObject.Destroy(item);
            }
            // This does not schedule a resize itself.
            m_Items.Clear();
        }
        public abstract void SetToItem(int index);
        #endregion
        /// <summary>
        /// The non-null handle marks a pending resize, so repeated calls within a frame start only
        /// one coroutine.
        /// </summary>
        private void UpdateWindow()
        {
            if (m_UpdateWindow == null)
            {
                m_UpdateWindow = StartCoroutine(UpdateScrollWindow());
            }
        }
        private IEnumerator UpdateScrollWindow()
        {
            // wait for update
            yield return null;
            UpdateContentRectSize();
            // The handle is cleared only after the resize, so requests made during the wait are
            // covered by this same run.
            m_UpdateWindow = null;
        }

        public virtual void OnValueChange(Vector2 normalPosition)
        {
        }
    }
}
