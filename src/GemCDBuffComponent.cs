/*
 * Buff that multiplies values passed to ApplyEffect with the "GemCDBuff" criteria by GemCDTimes,
 * and saves that multiplier as its single parameter.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GemCDBuffComponent")]
    public class GemCDBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Multiplier; the default of 1 leaves values unchanged.
        /// </summary>
        public float GemCDTimes = 1;

        private GemCDBuffComponent()
        {
            Criteria = "GemCDBuff";
        }

        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(1);
            parameter.Add(SerializeFloat(GemCDTimes));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                GemCDTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Example: value 4 with GemCDTimes 0.5 returns 2; any other criteria returns 4.
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                return value * GemCDTimes;
            }
            return value;
        }
    }
}
