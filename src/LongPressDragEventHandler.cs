/*
 * Turns raw pointer events into taps, double taps, long presses and long-press drags by timing how
 * long a press is held. OnPointerDown starts a press, and the host-driven Update adds frame time
 * until the hold exceeds LongPressTime. OnPointerUp then ends either the long press or the tap. A
 * touch ID shared through UIPageManager lets only the first active pointer restart the timer, and
 * only that pointer releases it.
 */
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class LongPressDragEventHandler : CustomPointerEventHandler
    {
		#region Variables
		public float LongPressTime = 0.4f;
        public bool DragWhenLongPress = false;
        public bool EnableClick = true;
        /// <summary>
        /// When false, hold time and long-press state are still tracked, but every long-press
        /// callback is skipped.
        /// </summary>
        public bool EnableLongTermPress = true;

        public FnOnPointerEvent OnLongPressEnter;
        public FnOnPointerEvent OnLongPressLeave;
        public FnOnPointerEvent OnLongPressBeginDrag;
        public FnOnPointerEvent OnLongPressDrag;
        public FnOnPointerEvent OnLongPressEndDrag;
        public FnOnPointerEvent OnDoubleClick;
        public FnOnPointerEvent OnClick;
        public System.Action OnClickEvent;

        private float m_PressCounter = 0;
        PointerEventData m_lastEvent = null;
        #endregion

        #region Properties

        public bool IsPressing 
        { 
			get;
			private set;
        }

        public bool IsLongPressing 
        {
			get;
			private set; 
        }

        public bool IsLongPressDragging 
        {
			get;
			private set;
        }
        #endregion

        public override void Update()
        {
            if(Enable && IsPressing)
            {
                // With LongPressTime 0.4 and deltaTime near 1/60, the strict comparison first
                // holds after about 25 additions. The callback fires once per press, because
                // IsLongPressing stays set until release.
                m_PressCounter += UnityEngine.Time.deltaTime;
                if(!IsLongPressing && m_PressCounter > LongPressTime)
                {
                    IsLongPressing = true;
                    if (EnableLongTermPress)
                    {
                        if (OnLongPressEnter != null)
                            OnLongPressEnter(m_lastEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Clears all gesture state but leaves the touch ID held in UIPageManager unchanged.
        /// </summary>
        public void ResetHandler()
        {
            IsPressing = false;
            IsLongPressing = false;
            IsLongPressDragging = false;
            m_PressCounter = 0;
        }

		public override void OnPointerDown(PointerEventData eventData)
		{
            IsPressing = true;
            m_lastEvent = eventData;
            
            // if there's not exist other touch, push once
            if (UIPageManager.Instance.CurrentTouchID <= -1)
            {
                IsLongPressing = false;
                m_PressCounter = 0;
                UIPageManager.Instance.CurrentTouchID = eventData.pointerId;
            }
		}

		/// <summary>
		/// Leaving stops the timer and blocks tap and double-tap on release, but a long press that
		/// has already started still ends on release.
		/// </summary>
		public override void OnPointerExit(PointerEventData eventData)
		{
			IsPressing = false;
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			// The branch order matters: a released long press never counts as a tap, and a
			// multi-click release that is not a drag never falls through to the single click.
			if(IsLongPressing)
			{
                if (EnableLongTermPress)
				{
                    if (OnLongPressLeave != null)
                        OnLongPressLeave(eventData);
				}

                if (EnableLongTermPress)
				{
                    if (OnLongPressEndDrag != null)
                        OnLongPressEndDrag(eventData);
				}

				IsLongPressDragging = false;
				IsLongPressing = false;
                m_PressCounter = 0f;                
			}
            else if(eventData.clickCount > 1 && !eventData.dragging)
            {
                if (IsPressing && OnDoubleClick != null)
                    OnDoubleClick(eventData);
            }
			else if (IsPressing && EnableClick)
			{
                if (OnClick != null)
                    OnClick(eventData);
                if (OnClickEvent != null)
                    OnClickEvent();
			}

            IsPressing = false;
            if (UIPageManager.Instance.CurrentTouchID == eventData.pointerId)
            {
                UIPageManager.Instance.CurrentTouchID = -1;
            }
		}

		public override void OnDrag(PointerEventData eventData)
		{
            // The first drag event after the hold only raises begin-drag; later drag events raise
            // drag.
            if (DragWhenLongPress && IsLongPressing)
			{
				if (!IsLongPressDragging)
				{
                    if (EnableLongTermPress)
					{
                        if (OnLongPressBeginDrag != null)
                            OnLongPressBeginDrag(eventData);
					}
					IsLongPressDragging = true;
				}
				else
				{
                    if (EnableLongTermPress)
					{
                        if (OnLongPressDrag != null)
                            OnLongPressDrag(eventData);
					}
				}
			}
		}
    }
}
