/*
 * A buff that multiplies a value by RotateRate for the WheelRotation criteria and returns other
 * values unchanged. On Start it moves its effect under the scene's WheelEffectList object at that
 * object's origin. The rate is saved and restored as one float string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Wheel rotation buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/WheelRotationBuffComponent")]
    public class WheelRotationBuffComponent : BuffDebuffComponent
    {
        public float RotateRate = 1;

        /// <summary>
        /// Initialize Criteria
        /// </summary>
        WheelRotationBuffComponent()
        {
            Criteria = "WheelRotation";
        }

        /// <summary>
        /// Used to rebuild effect
        /// </summary>
        public override void Start()
        {
            base.Start();

            // Reset parent transform
            if (null != m_Effect)
            {
                // If WheelEffectList is absent, the effect stays where the base start left it.
                GameObject wheel_effect = GameObject.Find("WheelEffectList");
                if (null != wheel_effect)
                {
                    m_Effect.transform.SetParent(wheel_effect.transform);
                    m_Effect.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(SerializeFloat(RotateRate));

        }

        public override void Deserialize(List<string> parameter)
        {
            // A null or empty list keeps the current rate.
            if (null != parameter && parameter.Count > 0)
            {
                RotateRate = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Apply rotation ratio
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                // A value of 30 with RotateRate 0.5 gives 15.
                return value * RotateRate;
            }

            return value;
        }
    }
}
