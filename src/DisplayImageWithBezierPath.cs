/*
 * Creates the same holder-and-image pair as the animated display, then moves the holder along a
 * BezierPath built from StartPosition, each of ControlPoints and TargetPosition, in that order.
 * m_CurrentTime counts seconds since entry, and OnUpdate samples the path at the fraction time
 * divided by Duration. Once Duration is reached, the holder is placed at the sample for 1. With
 * IsRepeated, the timer is set negative to wait RepeatedInterval seconds before running again;
 * otherwise the action finishes. When nothing can be created, OnEnter finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using GalriVo.Utility.Math;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Display Image With Bezier Path
    /// </summary>
    [ActionCategory("UI")]
    [Tooltip("Display image sprite with Bezier path")]
    public class DisplayImageWithBezierPath : FsmStateAction
    {
        public FsmGameObject ParentObject;

        public FsmString ObjectName;

        public Sprite SpriteObject;

        public FsmVector3 StartPosition;

        public FsmVector3 TargetPosition;

        public FsmVector3[] ControlPoints;

        /// <summary>
        /// With zero or less, the first update goes straight to the end branch and places the
        /// holder at the sample for 1.
        /// </summary>
        public FsmFloat Duration = 1.0f;

        public FsmBool IsRepeated = false;

        public FsmFloat RepeatedInterval = 1.0f;

        /// <summary>
        /// Rebuilt in every OnEnter, so control points from an earlier entry do not pile up.
        /// </summary>
        protected BezierPath m_BezierPath;

        /// <summary>
        /// Seconds since the run began; a negative value is the pause before a repeat.
        /// </summary>
        protected float m_CurrentTime = 0.0f;

        /// <summary>
        /// Kept so OnUpdate can move the holder; it is not destroyed when the action ends.
        /// </summary>
        protected GameObject m_GameObject;

        public override void Reset()
        {
            ObjectName = null;
            StartPosition = null;
            TargetPosition = null;
            m_BezierPath = new BezierPath();
        }

        /// <summary>
        /// When the object cannot be created, the action finishes at once.
        /// </summary>
        public override void OnEnter()
        {
            m_CurrentTime = 0.0f;
            if ((ParentObject.IsNone) || (null == ParentObject.Value))
            {
                ParentObject.Value = GameObject.Find("TutorialObjectList/ObjectList");
            }

            if (!string.IsNullOrEmpty(ObjectName.Value) && null != SpriteObject && null != ParentObject.Value)
            {
                m_GameObject = new GameObject(ObjectName.Value);
                GameObject imageObject = new GameObject("Image");
                m_BezierPath = new BezierPath();
                if ((m_GameObject != null) && (imageObject != null) && (m_BezierPath != null))
                {
                    m_GameObject.transform.SetParent(ParentObject.Value.transform, false);
                    imageObject.transform.SetParent(m_GameObject.transform, false);
                    if (StartPosition != null)
                    {
                        m_GameObject.transform.localPosition = StartPosition.Value;
                    }

                    Image mainImage = imageObject.AddComponent<Image>();
                    if (mainImage != null)
                    {
                        mainImage.sprite = SpriteObject;
                        RectTransform rectTransformObject = imageObject.GetComponent<RectTransform>();
                        if (rectTransformObject != null)
                        {
                            rectTransformObject.sizeDelta = SpriteObject.rect.size;
                        }
                    }

                    // The points go in as start, then each control point, then target; a missing
                    // start or target simply leaves that point out.
                    if (StartPosition != null)
                    {
                        m_BezierPath.AddControlPoint(StartPosition.Value);
                    }

                    if (ControlPoints != null)
                    {
                        for (int iIndex = 0; iIndex < ControlPoints.Length; iIndex++)
                        {
                            m_BezierPath.AddControlPoint(ControlPoints[iIndex].Value);
                        }
                    }

                    if (TargetPosition != null)
                    {
                        m_BezierPath.AddControlPoint(TargetPosition.Value);
                    }
                }
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (m_CurrentTime < Duration.Value)
            {
                // At exactly 0, on the first frame, the holder is set to StartPosition instead of
                // being sampled; with Duration 2, time 0.5 samples at 0.25.
                if (m_CurrentTime > 0.0f)
                {
                    m_GameObject.transform.localPosition = m_BezierPath.SampleBezierPoint(m_CurrentTime / Duration.Value);
                }
                else if (m_CurrentTime > -0.5f)
                {
                    m_GameObject.transform.localPosition = StartPosition.Value;
                }
                // Time advances after positioning, so the last sample in this branch is below 1,
                // and the end branch supplies the final position.
                m_CurrentTime += Time.deltaTime;
            }
            else
            {
                m_GameObject.transform.localPosition = m_BezierPath.SampleBezierPoint(1.0f);
                if ((IsRepeated != null) && IsRepeated.Value)
                {
                    // Negative so the next runs pass through the pause branches above; an interval
                    // of 0.3 gives -0.3, which goes straight to StartPosition.
                    m_CurrentTime = -RepeatedInterval.Value;
                }
                else
                {
                    Finish();
                }
            }
        }
    }
}
