/*
 * Passes drag begin, drag and drag end straight to an assigned ScrollRect and does nothing when
 * none is assigned. These overrides skip the base dispatch, so registered handlers never see drag
 * events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class DragDetector : CustomPointerEvent 
    {
        public ScrollRect ScrollRect;		

		public override void OnBeginDrag(PointerEventData eventData)
		{			
			if (ScrollRect != null)
			{
                ScrollRect.OnBeginDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{            
			if (ScrollRect != null)
			{
				ScrollRect.OnDrag(eventData);
            }
		}

		public override void OnEndDrag(PointerEventData eventData)
		{            
			if (ScrollRect != null)
			{
                ScrollRect.OnEndDrag(eventData);
			}
		}
	}
}
