// Stand-in for UnityEngine.UI.ScrollRect: the normalized position is read from and written to the
// content's place inside the scroll rect, as in Unity; a drag moves the content by the pointer's
// delta; after a drag the velocity carries on and decays. LateUpdate clamps (Clamped and Elastic,
// the latter at once) and runs onValueChanged on the first frame and whenever the content has
// moved. Without a content the position is only held.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] private Vector2 m_HeldPosition;
        [NonSerialized] private Vector2 m_PrevPosition = new Vector2(float.NaN, float.NaN);
        [NonSerialized] private bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }

        /// <summary>The content's rect in this rect's space, and this rect.</summary>
        private void Bounds(out Rect view, out Rect contentBounds)
        {
            view = ((RectTransform)transform).rect;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector3 min = transform.InverseTransformPoint(corners[0]), max = transform.InverseTransformPoint(corners[2]);
            contentBounds = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null) return m_HeldPosition[axis];
            Bounds(out Rect view, out Rect c);
            float hidden = c.size[axis] - view.size[axis];
            if (hidden <= 0f) return view.min[axis] > c.min[axis] ? 1f : 0f;
            return (view.min[axis] - c.min[axis]) / hidden;
        }

        private void SetNormalized(int axis, float value)
        {
            if (m_Content == null) { m_HeldPosition[axis] = value; return; }
            Bounds(out Rect view, out Rect c);
            float hidden = c.size[axis] - view.size[axis];
            Vector3 p = m_Content.localPosition;
            p[axis] += view.min[axis] - value * hidden - c.min[axis];
            m_Content.localPosition = p;
        }

        private void Move(Vector2 delta)
        {
            if (!m_Horizontal) delta.x = 0f;
            if (!m_Vertical) delta.y = 0f;
            if (m_Content != null) m_Content.anchoredPosition += delta;
        }

        /// <summary>
        /// Any pointer button starts a drag here, and the component's activity is not checked;
        /// Unity's ScrollRect drags only with the left button and only while active.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { m_Dragging = true; velocity = Vector2.zero; }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            Move(eventData.delta);
            // Velocity is the last drag event's delta over the frame time, with no smoothing: 30
            // units in 0.02 s give 1500; Unity eases it toward each frame's movement.
            if (Time.unscaledDeltaTime > 0f) velocity = eventData.delta / Time.unscaledDeltaTime;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        private void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (!m_Dragging && velocity != Vector2.zero)
            {
                Move(velocity * dt);
                velocity *= Mathf.Pow(0.135f, dt);
                if (velocity.magnitude < 1f) velocity = Vector2.zero;
            }
            // Nothing is clamped during a drag, so Clamped content can be pulled past its ends
            // until release; Unity holds Clamped content at its ends while dragging.
            if (!m_Dragging && m_MovementType != MovementType.Unrestricted)
            {
                Vector2 n = normalizedPosition;
                if (n.x < 0f || n.x > 1f) SetNormalized(0, Mathf.Clamp01(n.x));
                if (n.y < 0f || n.y > 1f) SetNormalized(1, Mathf.Clamp01(n.y));
            }
            Vector2 position = m_Content.anchoredPosition;
            if (position == m_PrevPosition) return;
            m_PrevPosition = position;
            // Only the scrollbar's value is set here; Unity also sets its size.
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = verticalNormalizedPosition;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
