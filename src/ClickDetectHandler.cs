/*
 * Reports a single tap: a press released on the object without the pointer leaving it first.
 * Pointer down sets the pressing flag and exit clears it. Pointer up fires the callbacks only
 * while the flag is still set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace GalriVo.Inverse
{
    public class ClickDetectHandler : CustomPointerEventHandler
    {

        public CustomPointerEventHandler.FnOnPointerEvent OnClick;
        public Action<GameObject, Vector2> OnSourceClick;
        public Action OnClickEvent;

        public bool IsPressing { get; private set; }

        public override void OnPointerDown(PointerEventData eventData)
        {
            IsPressing = true;
            base.OnPointerDown(eventData);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            IsPressing = false;
            base.OnPointerExit(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (IsPressing)
            {
                // A release counted as the second of a quick double tap has clickCount 2 and fires
                // nothing.
                if(eventData.clickCount == 1)
                {
                    if (OnClick != null)
                        OnClick(eventData);

                    if (OnClickEvent != null) OnClickEvent();

                    if (OnSourceClick != null)
                        OnSourceClick(eventData.pointerPress, eventData.position);
                }
            }

            IsPressing = false;
        }
    }
}
