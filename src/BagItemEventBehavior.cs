/*
 * Composes three pointer handlers on one bag item: a tap clicks, a drag scrolls an infinite scroll
 * window, and a held press raises a long-press callback. Start registers them in the order click,
 * scroll, long press, and the base class passes each event to them in that order. Pointer down
 * re-enables and resets the click and long-press handlers. Beginning a drag disables both, so the
 * gesture is pure scrolling until the next press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace GalriVo.Inverse
{
    public class BagItemEventBehavior : CustomPointerEvent
    {
		public InfiniteScrollWindow ScrollWindow;
        public Action<GameObject, Vector2> OnLongTermPressEnter;

        private ClickDetectHandler m_ClickDetectHandler = new ClickDetectHandler();
        private InfScrollWindowDragHandler m_InfSWDragHandler = new InfScrollWindowDragHandler();
        private LongPressDragEventHandler m_LPDEvendHanler = new LongPressDragEventHandler();

        public CustomPointerEventHandler.FnOnPointerEvent OnClick
        {
            get { return m_ClickDetectHandler.OnClick; }
            set { m_ClickDetectHandler.OnClick = value; }
        }

        public Action<GameObject, Vector2> OnSourceClick
        {
            get { return m_ClickDetectHandler.OnSourceClick; }
            set { m_ClickDetectHandler.OnSourceClick = value; }
        }

        /// <summary>
        /// When false, the handler still tracks the hold but skips its long-press callbacks.
        /// </summary>
        public bool EnableLongPressDragEvent
        {
            get { return m_LPDEvendHanler.EnableLongTermPress; }
            set { m_LPDEvendHanler.EnableLongTermPress = value;}
        }

        void Start()
        {
            m_EventHandlers.Add(m_ClickDetectHandler);
            m_InfSWDragHandler.ScrollWindow = ScrollWindow;
            m_EventHandlers.Add(m_InfSWDragHandler);
            // One second replaces the handler's default of 0.4.
            m_LPDEvendHanler.LongPressTime = 1;
            m_LPDEvendHanler.OnLongPressEnter = new CustomPointerEventHandler.FnOnPointerEvent(OnSourceLongTermPress);
            m_EventHandlers.Add(m_LPDEvendHanler);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_ClickDetectHandler.Enable = true;
            m_LPDEvendHanler.Enable = true;
            // Reset runs before the base class forwards the press, so hold time and long-press
            // state never carry over from an earlier gesture.
            m_LPDEvendHanler.ResetHandler();
            base.OnPointerDown(eventData);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // With both disabled, the release after a drag fires no click and hold time stops
            // counting; only the scroll handler keeps receiving events.
            m_ClickDetectHandler.Enable = false;
            m_LPDEvendHanler.Enable = false;
            base.OnBeginDrag(eventData);
        }

        private void OnSourceLongTermPress(PointerEventData eventData)
        {
            // A click is suppressed only when a listener exists, so the release after a long hold
            // can still click when none is set.
            if(OnLongTermPressEnter != null)
            {
                OnLongTermPressEnter(eventData.pointerPress, eventData.position);
                m_ClickDetectHandler.Enable = false;                
            }
        }
    }
}
