/*
 * Receives Unity EventSystem pointer and drag events on a UI element and passes each one to a list
 * of pluggable handlers, which subclasses fill in their Start methods. A handler receives an event
 * only while its Enable flag is set, and handlers are called in the order they were added. OnGUI
 * drives each enabled handler's Update, which is how time-based handlers measure how long a press
 * is held. The root canvas is found lazily and cached so pointer deltas can be scaled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The Image acts as the raycast target that the EventSystem needs in order to route pointer
    /// events to this component.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class CustomPointerEvent : MonoBehaviour, 
        IPointerDownHandler, IPointerExitHandler, IPointerUpHandler,
        IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        protected List<CustomPointerEventHandler> m_EventHandlers = new List<CustomPointerEventHandler>();
        private Canvas m_RootCanvas;

        public Canvas RootCanvas
        {
            get
            {
                // Searches this object and its parents and keeps the first canvas flagged as root;
                // if none exists, the field stays null and the search repeats on the next read.
                if (m_RootCanvas == null)
                {
                    var canvases = GetComponentsInParent<Canvas>();
                    foreach (var c in canvases)
                    {
                        if (c.isRootCanvas)
                        {
                            m_RootCanvas = c;
                            break;
                        }
                    }
                }
                return m_RootCanvas;
            }
        }

        public float ScaleFactor
        {
            // Dividing a screen-pixel delta by this gives canvas units: with scale factor 2, a
            // delta of (20, 10) becomes (10, 5).
            get { return RootCanvas != null ? RootCanvas.scaleFactor : 1; }
        }

        public virtual System.Action OnClickEvent
        {
            get 
            {
                foreach(var h in m_EventHandlers)
                {
                    // The getter returns the first click handler's callback, and the setter writes
                    // every click handler; before any handler is added, the setter has no effect.
                    var ch = h as ClickDetectHandler;
                    if(ch != null)
                        return ch.OnClickEvent;
                }

                return null;
            }
            set
            {
                foreach (var h in m_EventHandlers)
                {
                    var ch = h as ClickDetectHandler;
                    if (ch != null)
                        ch.OnClickEvent = value;
                }
            }
        }

        void OnGUI()
        {
            // Unity may call OnGUI several times per frame, and each call runs every enabled
            // handler's Update again.
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.Update();
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnPointerDown(eventData);
            }
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnPointerExit(eventData);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnPointerUp(eventData);
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnDrag(eventData);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnBeginDrag(eventData);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            foreach (var h in m_EventHandlers)
            {
                if (h.Enable)
                    h.OnEndDrag(eventData);
            }
        }
    }
}
