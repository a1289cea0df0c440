/*
 * Buff that multiplies values passed to ApplyEffect with the "DefenceBuff" criteria by
 * DefenceTimes, and saves that multiplier as its single parameter.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DefenceBuffComponent")]
    public class DefenceBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Multiplier; the default of 1 leaves values unchanged.
        /// </summary>
        public float DefenceTimes = 1;

        private DefenceBuffComponent()
        {
            Criteria = "DefenceBuff";
        }

        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(1);
            parameter.Add(SerializeFloat(DefenceTimes));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                DefenceTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Apply the effect what it is.
        /// </summary>
        /// <param name="value">The final value to be changed</param>
        /// <returns>The new value</returns>
        public override float ApplyEffect(float value, string criteria)
        {
            // Example: value 80 with DefenceTimes 0.5 returns 40; any other criteria returns 80.
            if (criteria == Criteria)
            {
                return value * DefenceTimes;
            }
            return value;
        }
    }
}
