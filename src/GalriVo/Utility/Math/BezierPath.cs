/*
 * Evaluates a Bézier curve of any order over a list of control points, optionally reshaping the
 * progress value with an easing curve first. SampleBezierPoint eases the progress, then adds up
 * every control point weighted by its Bernstein coefficient from CalculateBezierPoint. Points
 * accumulate through AddControlPoint until Flush clears them, and the curve's order is one less
 * than the current point count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Utility.Math
{
    public class BezierPath
    {
        public BezierPath()
        {
            ControlPoints = new List<Vector3>();
        }

        public void AddControlPoint(Vector3 point)
        {
            ControlPoints.Add(point);
        }

        /// <summary>
        /// With no control points the loop does not run and the origin is returned. With three
        /// points at eased progress 0.5, the weights are 0.25, 0.5 and 0.25.
        /// </summary>
        public Vector3 SampleBezierPoint(float progress)
        {
            float calculatedProgress = CalculateProgress(progress);
            Vector3 calculatedPoint = new Vector3(0.0f, 0.0f, 0.0f);
            for (int index = 0; index < ControlPoints.Count; ++index)
            {
                calculatedPoint += CalculateBezierPoint(index, calculatedProgress, ControlPoints[index]);
            }

            return calculatedPoint;
        }

        private Vector3 CalculateBezierPoint(int index, float progress, Vector3 point)
        {
            int order = ControlPoints.Count - 1;
            // Multiplies the binomial coefficient order!/(index!(order-index)!) by t^index and
            // (1-t)^(order-index). Factorial returns int, which holds values only up to 12!, so
            // the weights are exact for at most 13 control points.
            float newValue = (Factorial(order) * Mathf.Pow(progress, index) * Mathf.Pow(1-progress, order - index)) / Factorial(index) / Factorial(order - index);
            return newValue*point;
        }

        private int Factorial(int number)
        {
            if (number == 0)
                return 1;
            return number * Factorial(number - 1);
        }

        public void Flush()
        {
            ControlPoints.Clear();
        }

        /// <summary>
        /// Progress is expected in 0..1. Results above 1 are clamped to 1, but values below 0 pass
        /// through unchanged.
        /// </summary>
        private float CalculateProgress(float progress)
        {
            float calculatedValue = progress;

            switch (AnimateCurve)
            {
                case AnimateCurveType.ANIMATION_CURVE_LINEAR:
                    break;

                case AnimateCurveType.ANIMATION_CURVE_EASEINOUT:
                {
                    // EaseInOut example: progress 0.25 doubles to 0.5 and gives 0.125, while
                    // progress 0.75 doubles to 1.5, drops to 0.5 and gives 0.875.
                    progress *= 2.0f;
                    if (progress < 1)
                    {
                        calculatedValue = 0.5f * progress * progress;
                    }
                    else
                    {
                        progress--;
                        calculatedValue = -0.5f * (progress * (progress - 2.0f) - 1);
                    }
                }
                break;

                case AnimateCurveType.ANIMATION_CURVE_EASEIN:
                {
                    calculatedValue = progress * progress;
                }
                break;

                case AnimateCurveType.ANIMATION_CURVE_EASEOUT:
                {
                    // EaseOut is t(2-t), so progress 0.5 gives 0.75.
                    calculatedValue = -progress * (progress - 2);
                }
                break;

                // Any other curve value leaves progress unchanged, the same as linear.
                default:
                    break;   
            }

            if (calculatedValue > 1.0f) 
                calculatedValue = 1.0f;
            return calculatedValue;
        }

        public AnimateCurveType AnimateCurve;
        private List<Vector3> ControlPoints;
    }
}
