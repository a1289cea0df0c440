/*
 * Lets the user spin a target around its z axis by dragging; each drag step rotates it by the
 * angle between the previous and current pointer positions relative to the target's screen
 * position. On release the z angle snaps to a multiple of 30 degrees, animated in Update, and
 * EventReciever gets an OnRotateEnd message when a drag-started snap arrives. A press held without
 * a drag step for NonDragBufferTime after the last one fires OnNonDragDetect once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
	public class ZRotateDetector : CustomPointerEvent
	{
		public Transform Target;
		public GameObject EventReciever;
		private Camera ViewCamera;

		private bool Trigger;
		public bool IsPressing { get; private set; }
		private bool Drag;

		private Vector3 m_Last = Vector3.zero;
		private Vector3 m_Target = Vector3.zero;
		private float m_time;

		private void Start()
		{
			var rootCanvases = GetComponentsInParent<Canvas> ();
			foreach(var canvas in rootCanvases)
			{
				if (canvas.isRootCanvas)
				{
					// The root canvas camera is used to project the target into screen space
					// during drags.
					ViewCamera = canvas.worldCamera;
				}
			}

		}

		public Action OnNonDragDetect;
		private bool FireNonDragEvent;
		public float NonDragBufferTime = 0.1f;
		private float m_DragTimer;
		public Action OnDragDetect;
		public Action OnEndDragDetect;

		private void Update()
		{
			if (Drag == false)
			{
				// m_time grows by 60 per second and caps the MoveTowards distance from m_Last, so
				// the snap advances 60 euler-angle units per second.
				m_time+=60*Time.deltaTime;
				var lerpVector3 = Vector3.MoveTowards(m_Last,m_Target,m_time);
				Target.localRotation = Quaternion.Euler(lerpVector3);
				
				if (Trigger == true && m_Target == lerpVector3)
				{
					if(EventReciever != null)
						EventReciever.SendMessage("OnRotateEnd",SendMessageOptions.DontRequireReceiver);
					Trigger = false;
				}
			}

			if(IsPressing == true && FireNonDragEvent == true)
			{
				m_DragTimer -= Time.deltaTime;
				if(m_DragTimer < 0f)
				{
					if(OnNonDragDetect != null)
					{
						OnNonDragDetect();
					}
					FireNonDragEvent = false;
				}
			}
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);

			IsPressing = true;
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			base.OnBeginDrag(eventData);

			Trigger = true;
			Drag = true;
		}

		public override void OnDrag(PointerEventData eventData)
		{
			base.OnDrag(eventData);

			if (Target != null)
			{
				var screenPoint = ViewCamera.WorldToScreenPoint(Target.position);
				var pos = new Vector2(screenPoint.x,screenPoint.y);
				// The previous pointer position is rebuilt from the current position minus this
				// event's delta.
				Vector2 ToInitialPos = eventData.position - eventData.delta - pos;
				Vector2 ToNewPos = eventData.position - pos;
				Target.localRotation *= Quaternion.FromToRotation(ToInitialPos, ToNewPos);
				m_DragTimer = NonDragBufferTime;
				FireNonDragEvent = true;
			}

			if(OnDragDetect != null)
			{
				OnDragDetect();
			}
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			base.OnEndDrag(eventData);

			if(OnEndDragDetect != null)
			{
				OnEndDragDetect();
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			Drag = false;
			IsPressing = false;
			
			// Snapping example: z 47 leaves 17, which is above 15, so the target is 60; z 44
			// leaves 14, so the target is 30.
			var leftOver = (int) Target.localRotation.eulerAngles.z % 30;
			m_Last = Target.localRotation.eulerAngles;
			if (leftOver > 15)
			{

				m_Target = Target.localRotation.eulerAngles;
				m_Target.z = ((int)m_Target.z / 30 + 1) * 30;
			}
			else
			{
				m_Target = Target.localRotation.eulerAngles;
				m_Target.z = (int)m_Target.z / 30 * 30;
			}
			m_time = 0;
		} 
	}
}
