/*
 * Forwards drag events to a ScrollRect and also acts on press and release, skipping every call
 * while the ScrollRect is missing or disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ScrollRectDragHandler : CustomPointerEventHandler
    {
		public ScrollRect ScrollRect;

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled)
			{
				// 点击时停止滑动状态
				ScrollRect.velocity = Vector2.zero;
			}
		}

		/// <summary>
		/// Release arrives here even when no drag took place, so the ScrollRect receives an
		/// end-drag on every tap.
		/// </summary>
		public override void OnPointerUp(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled)
			{
				// 鼠标抬起时回归滑动状态，如果不调用，则会没有拖动滑动的效果
				ScrollRect.OnEndDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled)
			{
				ScrollRect.OnDrag(eventData);
			}
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled)
			{
				ScrollRect.OnBeginDrag(eventData);
			}
		}
	}
}
