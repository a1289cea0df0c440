/*
 * A buff that multiplies a value by GCDTimes when asked with the HeroGCDBuff criteria and passes
 * other criteria through unchanged. The factor is saved and restored as a single float string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Swing speed buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/HeroGCDBuffComponent")]
    public class HeroGCDBuffComponent : BuffDebuffComponent
    {
        public float GCDTimes = 1;

        /// <summary>
        /// Initialize Criteria
        /// </summary>
        HeroGCDBuffComponent()
        {
            Criteria = "HeroGCDBuff";
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(SerializeFloat(GCDTimes));
        }

        public override void Deserialize(List<string> parameter)
        {
            // A null or empty list leaves the current factor, 1 by default, in place.
            if (null != parameter && parameter.Count > 0)
            {
                GCDTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Apply GCD ratio
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                // A base of 2 with GCDTimes 0.5 yields 1.
                return value * GCDTimes;
            }

            return value;
        }

    }
}
