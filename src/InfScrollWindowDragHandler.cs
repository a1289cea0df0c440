/*
 * Forwards pointer down, begin drag, drag and pointer up to an InfiniteScrollWindow, and skips
 * every call while the window is missing or disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class InfScrollWindowDragHandler : CustomPointerEventHandler 
    {
		public InfiniteScrollWindow ScrollWindow;

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (ScrollWindow != null && ScrollWindow.enabled)
            {
                ScrollWindow.OnPointerDown(eventData);
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
			if (ScrollWindow != null && ScrollWindow.enabled)
			{
                // Pointer up is passed on as end-drag, so the window finishes a drag on every
                // release, even one that never began a drag.
                ScrollWindow.OnEndDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{
			if (ScrollWindow != null && ScrollWindow.enabled)
			{
                ScrollWindow.OnDrag(eventData);
			}
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (ScrollWindow != null && ScrollWindow.enabled)
			{
                ScrollWindow.OnBeginDrag(eventData);
			}
		}
	}
}
