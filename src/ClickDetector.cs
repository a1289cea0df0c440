/*
 * Hosts one click handler for a plain tappable UI element.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class ClickDetector : CustomPointerEvent 
    {
        public CustomPointerEventHandler.FnOnPointerEvent OnClick;
        public Action<GameObject, Vector2> OnSourceClick;

        void Start()
        {
            ClickDetectHandler ClickHandler = new ClickDetectHandler();
            // The delegates are copied once here, so assignments made after Start never reach the
            // handler.
            ClickHandler.OnClick = OnClick;
            ClickHandler.OnSourceClick = OnSourceClick;
            m_EventHandlers.Add(ClickHandler);
        }
	}
}
