/*
 * Lets a UI element be picked up by a long press. Once the hold time passes, a half-transparent
 * copy of its image appears beside it, follows the pointer while dragged, and is destroyed on
 * release. All timing and gesture state lives in one long-press handler that Start wires to the
 * local callbacks. The enter and leave delegates pass listeners the copy's position at the start
 * and end of the gesture, together with the source object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(RectTransform))]
    public class LongPressDragDropClone : CustomPointerEvent
    {
        public delegate void FnOnLongPressDragEnter(Vector2 anchoredPosition, GameObject source);
        public delegate void FnOnLongPressDragLeave(Vector2 anchoredPosition, GameObject source);

        public Image ClonedImage;

        /// <summary>
        /// Update copies this into the handler every frame, so a change at runtime takes effect on
        /// the next frame; the value overrides the handler's own default of 0.4.
        /// </summary>
        public float LongPressTime = 0.7f;
        public bool EnableDrag = true;

        public FnOnLongPressDragEnter OnLongPressDragEnter;
        public FnOnLongPressDragLeave OnLongPressDragLeave;

        protected LongPressDragEventHandler m_LongPressDragEventHaneler = new LongPressDragEventHandler();

        /// <summary>
        /// Setting this after Start replaces the combined delegate that Start built, including the
        /// local Click.
        /// </summary>
        public CustomPointerEventHandler.FnOnPointerEvent OnClick
        {
            get { return m_LongPressDragEventHaneler.OnClick; }
            set { m_LongPressDragEventHaneler.OnClick = value; }
        }

        /// <summary>
        /// Raised on a tap (a release before the long press), for listeners such as a tutorial
        /// click on a team-wheel slot; kept by the handler, so it may be set before Start.
        /// </summary>
        public override System.Action OnClickEvent
        {
            get { return m_LongPressDragEventHaneler.OnClickEvent; }
            set { m_LongPressDragEventHaneler.OnClickEvent = value; }
        }

        public bool EnableClick
        {
            get { return m_LongPressDragEventHaneler.EnableClick; }
            set { m_LongPressDragEventHaneler.EnableClick = value;}
        }

        void Start()
        {
            // Without this flag the handler never raises drag callbacks, so the copy would not
            // move.
            m_LongPressDragEventHaneler.DragWhenLongPress = true;
            m_LongPressDragEventHaneler.OnLongPressEnter += LongPressEnter;
            m_LongPressDragEventHaneler.OnLongPressLeave += LongPressLeave;
            m_LongPressDragEventHaneler.OnLongPressDrag += DoLongPressDrag;
            m_LongPressDragEventHaneler.OnClick += Click;

            m_EventHandlers.Add(m_LongPressDragEventHaneler);
        }

        void Update()
        {
            m_LongPressDragEventHaneler.LongPressTime = LongPressTime;
        }

        private void LongPressEnter(PointerEventData eventData)
        {
            if (!EnableDrag)
                return;

            // An existing copy means a gesture is already in progress, so no second copy is made.
            if (ClonedImage != null)
                return;

            // No copy is made while the page manager reports that not every page system is idle.
            if(!UIPageManager.Instance.IsAllPageSystemIdle())
            {
                return;
            }

            // The copy is a sibling under the same parent, placed (10, 10) from this element's
            // anchored position. Its sprite and colour come from this element's Image with alpha
            // halved, so an alpha of 1 becomes 0.5.
            GameObject cloneObj = new GameObject(gameObject.name + "_Clone");            
            RectTransform rectTransform = transform as RectTransform;
            RectTransform cloneRectTransform = cloneObj.AddComponent<RectTransform>();
            cloneRectTransform.SetParent(transform.parent);
            cloneRectTransform.localScale = Vector3.one;
            cloneRectTransform.anchoredPosition3D = rectTransform.anchoredPosition3D + new Vector3(10, 10, 0);
            cloneRectTransform.sizeDelta = rectTransform.sizeDelta;

            Image image = this.GetComponent<Image>();
            if (image != null)
            {
                ClonedImage = cloneObj.AddComponent<Image>();
                if (ClonedImage != null)
                {
                    ClonedImage.sprite = image.sprite;
                    Color color = image.color;
                    color.a *= 0.5f;
                    ClonedImage.color = color;
                }
                if (OnLongPressDragEnter != null)
                {
                    RectTransform rt = ClonedImage.transform as RectTransform;
                    OnLongPressDragEnter(rt.anchoredPosition, this.gameObject);
                }
            }
        }

        private void LongPressLeave(PointerEventData eventData)
        {
            if (ClonedImage != null)
            {
                if (OnLongPressDragLeave != null)
                {
                    RectTransform rt = ClonedImage.transform as RectTransform;
                    OnLongPressDragLeave(rt.anchoredPosition, this.gameObject);
                }
                // Listeners get the final position before the copy is destroyed; clearing the
                // field lets the next long press create a new copy.
                GameObject.Destroy(ClonedImage.gameObject);
                ClonedImage = null;
            }
        }

        private void DoLongPressDrag(PointerEventData eventData)
        {
            if (ClonedImage != null)
            {
                RectTransform rt = ClonedImage.transform as RectTransform;
                // The delta is in screen pixels and is divided by the canvas scale factor to move
                // the copy in anchored units. The first drag event after the hold raises
                // begin-drag instead, so its delta is not applied.
                rt.anchoredPosition += eventData.delta / ScaleFactor;
            }
        }

        private void Click(PointerEventData eventData)
        {
           
        }
	}
}
