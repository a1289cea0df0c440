/*
 * Base for the plain, non-component handlers that a CustomPointerEvent host drives. Every callback
 * is an empty virtual method, so subclasses override only the events they need. The host checks
 * Enable before each call, and the host's OnGUI calls Update; Unity does not call it directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class CustomPointerEventHandler :
		IPointerDownHandler, IEventSystemHandler, IPointerExitHandler, IPointerUpHandler,
		IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public delegate void FnOnPointerEvent(PointerEventData eventData);
        /// <summary>
        /// Subclasses may also read this flag; the long-press handler checks it again in Update.
        /// </summary>
        public bool Enable = true;

        public virtual void Update()
        {
            
        }

        public virtual void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }

        public virtual void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }

        public virtual void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }

        public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }

        public virtual void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }

        public virtual void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            
        }
    }
}
