/*
 * Detects horizontal slides. The handler records the press position and, on release, calls OnSlide
 * with the displacement placed in the event's delta. UISlideDetector wraps one handler, exposes
 * its callback as OnSlice, and registers it in the inherited handler list at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
	public class SlideDetectEventHandler : CustomPointerEventHandler 
	{
		public CustomPointerEventHandler.FnOnPointerEvent OnSlide;
		public float MinSlideRange = 0f; //in pixel
		private Vector2 m_vSlide = Vector2.zero;

		public override void OnPointerDown(PointerEventData eventData)
		{
			m_vSlide = eventData.position;
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			if (OnSlide != null)
			{
				m_vSlide = eventData.position - m_vSlide;
				// Only horizontal distance counts: a press at x 100 and release at x 160 gives 60,
				// which fires only if MinSlideRange is below 60.
				if (Mathf.Abs(m_vSlide.x) > MinSlideRange)
				{
					eventData.delta = m_vSlide;
					OnSlide(eventData);
				}
			}
		}
	}

	public class UISlideDetector : CustomPointerEvent 
	{
		private SlideDetectEventHandler m_SlideDetectHandler = new SlideDetectEventHandler();
		public CustomPointerEventHandler.FnOnPointerEvent OnSlice 
		{ 
			set { m_SlideDetectHandler.OnSlide = value; } 
			get { return m_SlideDetectHandler.OnSlide; }
		}

		public float MinSlideRange
		{
			set { m_SlideDetectHandler.MinSlideRange = value; }
			get { return m_SlideDetectHandler.MinSlideRange; }
		}

		void Start()
		{
			m_EventHandlers.Add(m_SlideDetectHandler);
		}
	}
}
