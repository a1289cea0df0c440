/*
 * Feeds the same pointer stream to an infinite scroll window and a ScrollRect by registering one
 * forwarding handler for each in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class DragTranslator : CustomPointerEvent 
    {
        public InfiniteScrollWindow InfiniteScrollWindow;
		public ScrollRect ScrollRect;	

        void Start()
        {
            InfScrollWindowDragHandler infSWHandler = new InfScrollWindowDragHandler();
            // The references are read once here, so reassigning the public fields after Start does
            // not change the handlers.
            infSWHandler.ScrollWindow = this.InfiniteScrollWindow;
            m_EventHandlers.Add(infSWHandler);

            ScrollRectDragHandler scrollRectHandler = new ScrollRectDragHandler();
            scrollRectHandler.ScrollRect = this.ScrollRect;
            m_EventHandlers.Add(scrollRectHandler);
        }
	}
}
