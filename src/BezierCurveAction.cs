/*
 * Moves a stored position along a bezier path built from Vector3From, then ControlPoints in order,
 * then Vector3To. OnEnter builds the path and resets the clock, and each OnUpdate samples the path
 * at the elapsed fraction of Time. Once Time has passed, the end point is stored and the action
 * finishes.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using GalriVo.Utility.Math;

namespace GalriVo.Inverse
{
    [ActionCategory((ActionCategory)7)]
    [Tooltip("Apply bezier curve")]
    public class BezierCurveAction : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Start point of the curve")]
        public FsmVector3 Vector3From;

        [RequiredField]
        [Tooltip("End point of the curve")]
        public FsmVector3 Vector3To;

        [Tooltip("Define time to use the curve from start point to end point")]
        public float Time = 1f;

        /// <summary>
        /// These points are inserted between the start and end points in array order.
        /// </summary>
        public FsmVector3[] ControlPoints;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the current position")]
        public FsmVector3 StoreResult;

		[Tooltip("Repeat every frame while the state is active")]
		public bool EveryFrame;

        /// <summary>
        /// Elapsed seconds; the sample parameter is this divided by Time.
        /// </summary>
        private float m_CurrentTime = 0f;
        private BezierPath m_Path;

        public override void Reset()
        {
            Vector3From = null;
            Vector3To = null;
            EveryFrame = false;
            m_CurrentTime = 0f;
        }

        public override void OnEnter()
        {
            m_CurrentTime = 0f;
            m_Path = new BezierPath();

            if (Vector3From != null)
            {
                m_Path.AddControlPoint(Vector3From.Value);
            }

            // Each OnEnter creates a new path, so points never accumulate across state entries.
            for (int i = 0; i < ControlPoints.Length; i++)
            {
                m_Path.AddControlPoint(ControlPoints[i].Value);
            }

            if (Vector3To != null)
            {
                m_Path.AddControlPoint(Vector3To.Value);
            }

            // When EveryFrame is off the curve is sampled once, at its start, and the action
            // finishes.
            if (!EveryFrame)
            {
                OnUpdate();
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (m_CurrentTime < Time)
            {
                // The sample is taken before time advances, so the first value is at t = 0. With
                // Time 2 and 0.5 s elapsed, t is 0.25.
                StoreResult.Value = m_Path.SampleBezierPoint(m_CurrentTime / Time);
                m_CurrentTime += UnityEngine.Time.deltaTime;
            }
            else 
            {
                // A Time of zero or less reaches this branch at once and stores the end point.
                StoreResult.Value = m_Path.SampleBezierPoint(1f);
                Finish();
            }
        }
    }
}
