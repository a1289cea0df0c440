/*
 * Drives a rotatable wheel of hero slots whose resting angle picks which hero's ability fires.
 * Update turns touches inside a ring-shaped screen zone into MouseDown, MouseDrag and MouseUp
 * events on the attached PlayMakerFSM. HandleMouseDown, HandleMouseDrag and HandleMouseUp turn the
 * wheel by the pointer's angular motion around the wheel's screen centre. HandleMouseDrag acts
 * only after HandleMouseDown has set m_IsMouseDown. On release a coroutine snaps the wheel to a
 * slot anchor and may then ask WheelSlotTriggerComponent to fire that slot's ability. Each frame
 * Update also passes any change of the wheel's z angle on to the child slots and the decorative
 * rings.
 */
using UnityEngine;
using System.Collections;
using System;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	public class WheelComponent : MonoBehaviour
	{
		#region Serialized fields

		[SerializeField]
		private GameObject m_SlotPrefab;

		[SerializeField]
		protected GameObject m_HeroAbilityListObject;

		[SerializeField]
		protected GameObject m_HeroTeam;

		/// <summary>
		/// Slot count, and so the anchor spacing of 360 divided by it: 60 degrees for 6 slots, 90
		/// for 4.
		/// </summary>
		[SerializeField, Range (4, 6)]
		private int m_NumberOfSlots = 6;

		/// <summary>
		/// Fraction of one slot angle. After release, a wheel within this many degrees of an anchor
		/// snaps to that anchor; 0.25 of 60 gives 15 degrees.
		/// </summary>
		[SerializeField, Range (0.1f, 0.9f)]
		private float m_RotateThreshold = 0.25f;

		/// <summary>
		/// Seconds over which the snap coroutine spreads its rotation.
		/// </summary>
		[SerializeField, Range (0.1f, 1f)]
		private float m_RotationTime = 0.1f;

		[SerializeField]
		private GameObject m_Trigger;

		/// <summary>
		/// Local distance of each slot from the wheel centre, used in CreateSlots.
		/// </summary>
		[SerializeField]
		private float m_SlotDistance = 0.1f;

		[SerializeField]
		protected GameObject m_OuterDecorationRing;

		[SerializeField]
		protected GameObject m_InnerRing;

		[SerializeField]
		protected GameObject m_InnerGear;

		/// <summary>
		/// Seconds a drag must last after mouse-down before the ability hint appears.
		/// </summary>
		[SerializeField]
		private float m_LongPressTimeToShowAbilityInfo = 2f;

		[SerializeField]
		protected GameObject m_SkillMatchEffectPrefab;

		/// <summary>
		/// Touch ownership token. Update acquires it when a grab starts and releases it when all
		/// fingers lift, and HandleMouseDown acts only while this wheel holds it.
		/// </summary>
		[SerializeField]
		protected TouchTokenComponent m_TouchToken;

		#endregion

		#region Class fields

		public int NumberOfSlots
		{
			get
			{
				return m_NumberOfSlots;
			}
		}

		/// <summary>
		/// Pointer position at the previous drag step; each step measures its angle from here to
		/// the current position.
		/// </summary>
		private Vector3 m_LastMousePosition;
		private bool m_IsRotating;
		private bool m_IsCDTimeTriggered;
		/// <summary>
		/// Signed sum of the drag angles since the last mouse-down. Its sign decides the snap
		/// direction when the wheel rests outside both threshold zones.
		/// </summary>
		private float m_RotateDegree;
		private PlayMakerFSM m_WheelFSM;

		protected float m_MouseDownTime;

		public bool EnableSlotRotation = true;

		private bool m_WaitTillRotateToTrigger = true;

		/// <summary>
		/// Wheel centre in screen pixels with z cleared, so subtracting a mouse position gives a
		/// flat vector.
		/// </summary>
		private Vector3 m_WheelScreenCenter;
		/// <summary>
		/// Touch-zone radii in screen pixels; Start replaces these defaults when the wheel and gem
		/// container rects are found.
		/// </summary>
		private float m_OuterRingRadius = 160;
		private float m_InnerRingRadius = 50;
		/// <summary>
		/// Last z angle Update saw; the difference to the current angle is passed to the slots and
		/// rings.
		/// </summary>
		private float m_PreviousAngle;
		/// <summary>
		/// Finger that started the current grab, or -1 when there is none.
		/// </summary>
		private int m_LastFingerID = -1;

		private WheelSlotTriggerComponent m_WheelSlotTriggerComponent;

		private bool m_WheelClicked = false;
		/// <summary>
		/// Setting value from the previous frame, kept to catch the frame in which wheel rotation
		/// is switched off.
		/// </summary>
		private bool m_WheelRotateState;
		private bool m_IsMouseDown = false;

		/// <summary>
		/// Becomes true only in a frame with no touches, so a grab can start only on the first
		/// touch frame after all fingers are lifted.
		/// </summary>
		private bool m_CanBeginTouch = true;

		#endregion

		/// <summary>
		/// Static, so every wheel instance shares it. It holds the ability whose hint is showing,
		/// so ShowAbilityHint does not reshow it on each drag step.
		/// </summary>
		protected static HeroAbilityInfo m_AbilityShownHintObjet = null;

		#region MonobehaviourMethods

		private void Start ()
		{
			m_WheelFSM = transform.GetComponent<PlayMakerFSM> ();
			RectTransform rect = this.gameObject.GetComponent<RectTransform> ();
			if (null != rect) {
				Vector3[] corners = new Vector3[4];
				// World corners run bottom-left, top-left, top-right, bottom-right. Corner 0 minus
				// corner 1 in screen y is therefore minus the rect's height, and half of it is
				// negative, but IsInsideTouchZone only uses its square.
				rect.GetWorldCorners (corners);
				Vector3 temp = Camera.main.WorldToScreenPoint (corners [0]);
				Vector3 temp2 = Camera.main.WorldToScreenPoint (corners [1]);
				m_OuterRingRadius = (temp.y - temp2.y) * 0.5f;
			}

			// The inner radius is taken the same way from the object named GemContainer, if one
			// exists.
			GameObject gemContainer = GameObject.Find ("GemContainer");
			if (null != gemContainer) {
				RectTransform gemContainerRect = gemContainer.GetComponent<RectTransform> ();
				if (null != gemContainerRect) {
					Vector3[] corners = new Vector3[4];
					gemContainerRect.GetWorldCorners (corners);
					Vector3 temp = Camera.main.WorldToScreenPoint (corners [0]);
					Vector3 temp2 = Camera.main.WorldToScreenPoint (corners [1]);
					m_InnerRingRadius = (temp.y - temp2.y) * 0.5f;
				}
			}

			m_WheelScreenCenter = Camera.main.WorldToScreenPoint (this.gameObject.transform.position);
			m_WheelScreenCenter.z = 0;
			CreateSlots ();

			m_WheelSlotTriggerComponent = this.gameObject.GetComponent<WheelSlotTriggerComponent> ();

			m_WheelRotateState = GamePlaySettings.Instance.IsWheelRotationEnabled;
		}

		private void Reset ()
		{
			m_NumberOfSlots = 6;
		}

		private void Update ()
		{
			int count = 0;
			int fingerId = -1;
			count = Input.touchCount;
			// Only the first touch, in the first frame with touches, can start a grab, because
			// m_CanBeginTouch is cleared right after that touch is checked.
			if (count > 0) {
				for (int i = 0; i < count; i++) {
					Touch t = Input.GetTouch (i);
					Vector2 pos = Input.mousePosition;
					fingerId = t.fingerId;
					if (m_CanBeginTouch) {
						if (m_CanBeginTouch && !m_WheelClicked && IsInsideTouchZone (pos) && !m_TouchToken.IsInUsed) {
							m_TouchToken.Aquire (this);
							m_WheelFSM.SendEvent ("MouseDown");
							m_LastFingerID = fingerId;
							m_WheelClicked = true;
						}
						m_CanBeginTouch = false;
					}
					// While grabbed, a drag event is sent each frame in which the starting finger
					// is still among the touches.
					if (m_WheelClicked && m_LastFingerID != -1 && m_LastFingerID == fingerId) {
						m_WheelFSM.SendEvent ("MouseDrag");
					}
				}
			} else {
				// Once every finger is lifted, a held grab ends with MouseUp and a token release,
				// and a new grab may start in the next frame.
				if (m_WheelClicked) {
					m_LastFingerID = -1;
					m_WheelFSM.SendEvent ("MouseUp");
					m_TouchToken.Release (this);
				}

				m_CanBeginTouch = true;
				m_WheelClicked = false;
			}
			// eulerAngles.z stays within 0 to 360, so a turn across 0 shows up here as a delta
			// near plus or minus 360; RotateRings folds such values.
			if (transform.eulerAngles.z != m_PreviousAngle) {

				float delta_angle = transform.eulerAngles.z - m_PreviousAngle;
				RotateSlots (delta_angle);
				RotateRings (delta_angle);
				m_PreviousAngle = transform.eulerAngles.z;
			}

			// Runs only in the frame the setting changes from enabled to disabled, outside
			// tutorial levels, and snaps the wheel to an anchor without triggering an ability.
			if (m_WheelRotateState != GamePlaySettings.Instance.IsWheelRotationEnabled
			    && !GamePlaySettings.Instance.IsWheelRotationEnabled
			    && !LevelSystem.Instance.IsTutorialLevel) {
				StartCoroutine (RotateToAnchoredPosition (m_RotationTime, false));
			}
			m_WheelRotateState = GamePlaySettings.Instance.IsWheelRotationEnabled;
		}

		/// <summary>
		/// Accepts points strictly between the inner and outer radii. It compares squared
		/// distances, so no square root is needed and the sign of a radius does not matter.
		/// </summary>
		bool IsInsideTouchZone (Vector2 touchPos)
		{
			float x = m_WheelScreenCenter.x - touchPos.x;
			float y = m_WheelScreenCenter.y - touchPos.y;
			float square_distance = x * x + y * y;

			return m_InnerRingRadius * m_InnerRingRadius < square_distance
			&& square_distance < m_OuterRingRadius * m_OuterRingRadius;
		}

		private void OnMouseDown ()
		{
		}

		private void OnMouseDrag ()
		{
		}

		private void OnMouseUp ()
		{
		}

		#endregion

		public void ResetWaitTillRotateToTrigger ()
		{
			SetWaitTillRotateToTrigger (true);
		}

		public bool GetWaitTillRotateToTrigger ()
		{
			return m_WaitTillRotateToTrigger;
		}

		/// <summary>
		/// Clearing the wait flag resumes the ATB and setting it pauses the ATB. HandleMouseDrag
		/// clears it on every rotating drag step.
		/// </summary>
		public void SetWaitTillRotateToTrigger (bool value)
		{
			m_WaitTillRotateToTrigger = value;

			if (!m_WaitTillRotateToTrigger)
				GamePlaySettings.Instance.ResumeATB ();
			else
				GamePlaySettings.Instance.PauseATB ();
		}

		/// <summary>
		/// Starts a drag only when the game is not paused, this wheel holds the token, rotation is
		/// enabled and the hero team has no board-frozen buff. Otherwise m_IsMouseDown stays false,
		/// and later drag and release calls skip the rotation.
		/// </summary>
		public void HandleMouseDown ()
		{
			if (!GamePlaySettings.Instance.IsGamePaused && m_TouchToken.IsHolding (this) &&
			    GamePlaySettings.Instance.IsWheelRotationEnabled) {
				if (HeroTeamComponent.Current.GetComponent<BoardFrozenBuffComponent>() != null)
				{
					return;
				}
				
				m_LastMousePosition = Input.mousePosition;
				m_RotateDegree = 0.0f;
				// The snaps are this component's only coroutines, started with an IEnumerator, so
				// stopping them all stops a running snap before the new drag.
				StopAllCoroutines ();
				// Start time for the long-press hint. Clearing the shown hint lets the same
				// ability's hint appear again during this drag.
				m_MouseDownTime = Time.time;
				m_AbilityShownHintObjet = null;
				
				if (m_WheelSlotTriggerComponent != null)
					m_WheelSlotTriggerComponent.PlayWheelTriggeredAnimation (true);
				
				m_IsMouseDown = true;
			}
		}

		public void HandleMouseDrag ()
		{
			if (m_IsMouseDown) {
				if (GamePlaySettings.Instance.IsWheelRotationEnabled) {
					if (!m_IsRotating) {//Play sound only once
						AudioManager.Instance.PlaySound (AudioManager.EventType.WheelClickStart);
					}
					m_IsRotating = true;
					SetWaitTillRotateToTrigger (false);
					Vector3 lastNormalizedVector = (m_LastMousePosition - m_WheelScreenCenter).normalized;
					Vector3 currentNormalizedVector = (Input.mousePosition - m_WheelScreenCenter).normalized;

					// The angle comes from the acos of the dot product of two unit vectors; from
					// (1,0) to (0,1) the dot is 0, giving 90 degrees. Acos gives NaN when rounding
					// pushes the dot just past 1, and steps of 0.1 degrees or less are dropped.
					float rotateDegree = (float)(Math.Acos (Vector3.Dot (lastNormalizedVector, currentNormalizedVector)) * 180.0f / Math.PI);
					if (Single.IsNaN (rotateDegree) || rotateDegree <= 0.1f) {
						rotateDegree = 0.0f;
					} else {
						// The z component of the 2D cross product gives the direction. In the
						// example above it is 1, so the angle stays at +90, while a clockwise move
						// on screen makes it negative.
						float dir = lastNormalizedVector.x * currentNormalizedVector.y - lastNormalizedVector.y * currentNormalizedVector.x;

						if (dir < 0) {
							rotateDegree = -rotateDegree;
						}
					}

					// Buffs on the hero team can change the angle before it is applied, and a
					// burning buff deals damage based on it.
					if (m_HeroTeam != null) {
						WheelRotationBuffComponent wheelRotationBuff = m_HeroTeam.GetComponent<WheelRotationBuffComponent> ();
						if (wheelRotationBuff != null) {
							rotateDegree = wheelRotationBuff.ApplyEffect (rotateDegree, "WheelRotation");	
						}
						WheelBurningBuffComponent wheelBurningBuff = m_HeroTeam.GetComponent<WheelBurningBuffComponent> ();
						if (wheelBurningBuff != null) {
							wheelBurningBuff.ApplyRotationDamage (rotateDegree);
						}
					}


					// Slots and rings are not turned here; Update sees the changed z angle and
					// forwards the difference.
					gameObject.transform.Rotate (new Vector3 (0, 0, rotateDegree));

					m_LastMousePosition = Input.mousePosition;

					m_RotateDegree += rotateDegree;

					if (!LevelSystem.Instance.IsTutorialLevel && Time.time - m_MouseDownTime >= m_LongPressTimeToShowAbilityInfo) {
						ShowAbilityHint ();
					}

					if (Mathf.Abs (rotateDegree) > 0.15f) {			
						AudioManager.Instance.PlaySound (AudioManager.EventType.WheelClick, 1f, true);
					}
				} else {
					// The position is still tracked while rotation is disabled, so if rotation is
					// enabled mid-drag the next angle starts from a fresh position and not from
					// the press point.
					m_LastMousePosition = Input.mousePosition;
				}
			}
		}

		public void HandleMouseUp ()
		{
			if (m_IsMouseDown) {
				if (m_IsRotating) {
					AudioManager.Instance.PlaySound (AudioManager.EventType.WheelClickEnd);		
				}
				
				m_IsRotating = false;
				
				StartCoroutine (RotateToAnchoredPosition (m_RotationTime));
				
				SkillHintComponent.Instance.SetActive (false);
				
				m_IsMouseDown = false;
			}
			
			// The frozen buff counts every release, including those where HandleMouseDown returned
			// early because of that buff.
			BoardFrozenBuffComponent boardFrozenBuff = m_HeroTeam.GetComponent<BoardFrozenBuffComponent> ();
			if (boardFrozenBuff != null) {
				boardFrozenBuff.AddClickCount ();
			}
		}

		public HeroSlotComponent GetHeroSlotComponentBySlotIndex (int slotIndex)
		{
			// Looks up slots by the name CreateSlots gives them, the hero prefix followed by the
			// index; a missing child gives null.
			Transform slotTransform = gameObject.transform.FindChild (string.Format ("{0}{1}", HeroComponent.Prefix, slotIndex));
			if (slotTransform != null && slotTransform.gameObject != null) {
				return slotTransform.gameObject.GetComponent<HeroSlotComponent> ();
			}
			
			return null;
		}

		private void CreateSlots ()
		{
			if (null != m_SlotPrefab) {
				for (int i = 0; i < m_NumberOfSlots; i++) {
					var slot = UnityEngine.Object.Instantiate (m_SlotPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
					if (slot != null) {
						slot.name = string.Format ("{0}{1}", HeroComponent.Prefix, i);
						slot.transform.SetParent (this.gameObject.transform);

						HeroSlotComponent heroSlotComponent = slot.GetComponent<HeroSlotComponent> ();
						if (heroSlotComponent != null) {
							heroSlotComponent.SlotIndex = i;
							heroSlotComponent.HeroAbilityListObject = m_HeroAbilityListObject;
						}
				
						// Slot i is placed i slot angles clockwise from the top. With 6 slots,
						// slot 1 sits at -60 degrees, about (0.87, 0.5) times m_SlotDistance.
						Quaternion q = Quaternion.Euler (0, 0, i * -GetAnchorBased ());
						Vector3 v = q * new Vector3 (0, m_SlotDistance, 0);
						v.z = -1;
				
						slot.transform.localPosition = v;
					}
				}
			}
		}

		private IEnumerator RotateToAnchoredPosition (float time, bool enableTrigger = true)
		{
			float anchor_based = GetAnchorBased ();
			float turned_degree = m_RotateThreshold * anchor_based;

			float angles_to_travel = ComputeDegreeToAnchorDegree (anchor_based, turned_degree, gameObject.transform.eulerAngles.z);
			float current_travel_angle = 0;

			float current_time = 0;
			// Each frame turns by the share of the total that matches its share of the duration.
			while (current_time < time) {
				float degree = angles_to_travel * Time.deltaTime / time;
				gameObject.transform.Rotate (new Vector3 (0, 0, degree));

				current_time += Time.deltaTime;
				current_travel_angle += degree;

				yield return null;
			}
			// The last frame can overshoot or undershoot, so the remainder is turned here to land
			// exactly on the total.
			gameObject.transform.Rotate (new Vector3 (0, 0, angles_to_travel - current_travel_angle));

			// Only a release snap, with enableTrigger true, may fire an ability, and only when the
			// trigger object reports it is triggerable.
			if (null != m_Trigger && enableTrigger) {
				WheelTriggerComponent trigger_component = m_Trigger.GetComponent<WheelTriggerComponent> ();
				if (null != trigger_component
				    && trigger_component.IsTriggerable ()) {
					OnWheelTriggered (false);
				}
			}
		}

		private void OnWheelTriggered (bool isCDTimer)
		{
			if (isCDTimer)
				m_IsCDTimeTriggered = true;

			// && binds tighter than ||. CanHeroUseAbilityInMostCondition alone is therefore
			// enough, and the manual-trigger check applies only to the group of wait, rotating and
			// timer flags.
			if (GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition || (!m_WaitTillRotateToTrigger && !m_IsRotating && m_IsCDTimeTriggered)
			    && !GamePlaySettings.Instance.IsManuallyAbilityTrigger) {
				float anchor_based = GetAnchorBased ();
				// The slot index is the wheel's z angle rounded to the nearest anchor.
				int trigger_index = ElementMovedStep (gameObject.transform.localRotation.eulerAngles.z, anchor_based);

				var triggerObject = m_Trigger.GetComponent<WheelTriggerComponent> ();
				WheelSlotTriggerComponent m_WheelSlotTriggerComponent = gameObject.GetComponent<WheelSlotTriggerComponent> ();
				if (null != m_WheelSlotTriggerComponent && null != triggerObject && m_WheelSlotTriggerComponent.OnTriggered (trigger_index, triggerObject.CDTimeRatio)) {
					m_IsCDTimeTriggered = false;
					triggerObject.ResetTimer ();

					var skillMatchedHero = HeroTeamComponent.Current.GetHeroByIndex (trigger_index);
					if (null != skillMatchedHero && m_SkillMatchEffectPrefab != null) {
						GameObject skillMatchedEfftect = ObjectSpawnPoolManager.Instance.SpawnObject (
                            PathConfig.EFFECT_PREFABS_PATH + m_SkillMatchEffectPrefab.name, true);
						if (skillMatchedEfftect != null) {
							skillMatchedEfftect.transform.SetParent (this.gameObject.transform);
							skillMatchedEfftect.SetActive (true);
							skillMatchedEfftect.transform.localScale = Vector3.one;
							skillMatchedEfftect.transform.position = skillMatchedHero.transform.position;
							// The effect is turned 60 degrees per index, which matches a 6-slot
							// layout.
							skillMatchedEfftect.transform.localEulerAngles = new Vector3 (0, 0, -60 * trigger_index);
						}
					}
				}
			}
		}

		private float GetAnchorBased ()
		{
			return 360.0f / m_NumberOfSlots;
		}

		/// <summary>
		/// Returns the signed rotation to an anchor. With anchor 60 and threshold 15, 130 degrees
		/// gives -10 (back to 120) and 170 gives +10 (on to 180). At 150 neither zone applies, so
		/// it gives +30 if m_RotateDegree is positive and -30 otherwise.
		/// </summary>
		private float ComputeDegreeToAnchorDegree (float anchorBased, float turnedDegree, float currentDegree)
		{
			float regulated_z_angle = System.Math.Abs (currentDegree) % anchorBased;
			float lower_anchor = currentDegree - regulated_z_angle;
			float upper_anchor = lower_anchor + anchorBased;

			if (currentDegree - lower_anchor <= turnedDegree) {
				return -regulated_z_angle;
			}
			if (upper_anchor - currentDegree <= turnedDegree) {
				return upper_anchor - currentDegree;
			}

			if (m_RotateDegree > 0) {
				return upper_anchor - currentDegree;
			}

			return -regulated_z_angle;

		}

		private void RotateSlots (float degree)
		{
			if (EnableSlotRotation) {
				foreach (Transform child in gameObject.transform) {
					child.gameObject.SendMessage ("OnRotate", degree, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		private void RotateRings (float degree)
		{
			// Deltas of 350 degrees or more in size come from crossing 0 and are folded: -358
			// becomes -2, and 358 becomes 2.
			if (degree <= -350f) {
				degree = -(360f + degree);
			} else if (degree >= 350f) {
				degree = 360f - degree;
			}
			
			if (m_OuterDecorationRing != null) {
				m_OuterDecorationRing.transform.Rotate (new Vector3 (0, 0, degree));
			}
			if (m_InnerRing != null) {
				m_InnerRing.transform.Rotate (new Vector3 (0, 0, degree));
			}
			if (m_InnerGear != null) {
				m_InnerGear.transform.Rotate (new Vector3 (0, 0, -degree));
			}
		}

		/// <summary>
		/// Rounds the angle to the nearest whole number of slot steps and wraps it to a slot index.
		/// With 6 slots, 350 degrees gives 5.83, which rounds up to 6 and wraps to 0; an exact half
		/// such as 90 degrees (1.5) rounds down to 1.
		/// </summary>
		private int ElementMovedStep (float currentAngle, float anchorBased)
		{
			// Values at or below Single.Epsilon, negatives included, count as 0.
			if (currentAngle <= Single.Epsilon) {
				currentAngle = 0f;
			}

			currentAngle %= 360f;

			if (currentAngle < 0f) {
				currentAngle += 360f;
			}
			float rotateNumber = currentAngle / anchorBased;
			float tempNumber = Mathf.Abs (rotateNumber - Mathf.Floor (rotateNumber));
			float tempNumber1 = Mathf.Abs (Mathf.Ceil (rotateNumber) - rotateNumber);
				
			if (tempNumber > tempNumber1) {
				rotateNumber = Mathf.Ceil (rotateNumber);
			} else {
				rotateNumber = Mathf.Floor (rotateNumber);
			}

			return (int)rotateNumber % m_NumberOfSlots;
		}

		/// <summary>
		/// Shows the selected ability of the hero at the current slot, once per ability for as long
		/// as that ability stays the same.
		/// </summary>
		protected void ShowAbilityHint ()
		{
			int index = ElementMovedStep (gameObject.transform.localRotation.eulerAngles.z, GetAnchorBased ());
			GameObject currentHero = HeroTeamComponent.Current.GetHeroByIndex (index);
			TeamInfo.MemberInfo hero = HeroTeamComponent.Current.GetMemberInfoByIndex (index);
			if (hero != null && currentHero != null && currentHero.activeSelf) {
				HeroAbilityInfo ability = hero.SelectAbility;
				if (ability != null && ability != m_AbilityShownHintObjet) {
					m_AbilityShownHintObjet = ability;
					SkillHintComponent.Instance.ShowAbilityHint (ability);
				}
			}
		}
	}
}
