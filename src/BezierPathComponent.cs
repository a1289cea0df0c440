using System;
using UnityEngine;
using GalriVo.Utility.Math;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Flies a trail effect from a start to an end point along a Bezier curve in Duration seconds,
    /// then calls the arrival callback (where the hit lands) and hands the effect back to the
    /// pool. The control path picks the curve's shape from ControlPaths; an index outside them
    /// flies straight.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/BezierPathComponent")]
    public class BezierPathComponent : MonoBehaviour
    {
        /// <summary>
        /// One curve shape: its control points, each given as (share of the way from start to end,
        /// sideways offset as a share of the distance). (0.5, 0.3) bends the path to the left of
        /// its direction by 30% of its length at its middle.
        /// </summary>
        [Serializable]
        public class ControlPath
        {
            public Vector2[] Points = new Vector2[0];
        }

        public float Duration = 0.5f;

        public AnimateCurveType AnimateCurve = AnimateCurveType.ANIMATION_CURVE_EASEIN;

        public ControlPath[] ControlPaths = new ControlPath[]
        {
            new ControlPath { Points = new Vector2[] { new Vector2(0.5f, 0.3f) } },
            new ControlPath { Points = new Vector2[] { new Vector2(0.5f, -0.3f) } },
            new ControlPath { Points = new Vector2[] { new Vector2(0.3f, 0.3f), new Vector2(0.7f, -0.3f) } },
        };

        protected BezierPath m_BezierPath = new BezierPath();
        protected float m_FlightDuration;
        protected float m_ElapsedTime;
        protected bool m_IsFlying = false;
        protected Action m_OnArrive;

        public void Init(float duration, Vector3 startPosition, Vector3 endPosition, Color color, int controlPath, Action onArrive)
        {
            m_FlightDuration = duration;
            m_ElapsedTime = 0f;
            m_OnArrive = onArrive;

            m_BezierPath = new BezierPath();
            m_BezierPath.AnimateCurve = AnimateCurve;
            m_BezierPath.AddControlPoint(startPosition);
            if (null != ControlPaths && controlPath >= 0 && controlPath < ControlPaths.Length && null != ControlPaths[controlPath])
            {
                Vector3 direction = endPosition - startPosition;
                Vector3 side = new Vector3(-direction.y, direction.x, 0f);
                foreach (Vector2 point in ControlPaths[controlPath].Points)
                {
                    m_BezierPath.AddControlPoint(startPosition + direction * point.x + side * point.y);
                }
            }
            m_BezierPath.AddControlPoint(endPosition);

            ColorModifierComponent colorModifier = gameObject.GetComponentInChildren<ColorModifierComponent>();
            if (null != colorModifier)
            {
                colorModifier.SetColor(color);
            }

            transform.position = startPosition;
            m_IsFlying = true;
            if (m_FlightDuration <= 0f)
            {
                Arrive();
            }
        }

        void Update()
        {
            if (!m_IsFlying)
            {
                return;
            }

            m_ElapsedTime += Time.deltaTime;
            if (m_ElapsedTime >= m_FlightDuration)
            {
                Arrive();
            }
            else
            {
                transform.position = m_BezierPath.SampleBezierPoint(m_ElapsedTime / m_FlightDuration);
            }
        }

        protected void Arrive()
        {
            m_IsFlying = false;
            transform.position = m_BezierPath.SampleBezierPoint(1f);

            // The callback is cleared first, so a recycled trail never calls an old hit again.
            Action onArrive = m_OnArrive;
            m_OnArrive = null;
            if (null != onArrive)
            {
                onArrive();
            }

            // A pooled object that something else already took back is inactive; it is not
            // handed back twice.
            if (gameObject.activeSelf)
            {
                BattleEffectManager.Instance.RecycleObject(gameObject);
            }
        }
    }
}
