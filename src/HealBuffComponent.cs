/*
 * Buff that multiplies values passed to ApplyEffect with the "HealBuff" criteria by HealTimes, and
 * saves that multiplier as its single parameter.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HealBuffComponent")]
    public class HealBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Multiplier; the default of 1 leaves values unchanged.
        /// </summary>
        public float HealTimes = 1;

        private HealBuffComponent()
        {
            Criteria = "HealBuff";
        }

        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(1);
            parameter.Add(SerializeFloat(HealTimes));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                HealTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Example: value 50 with HealTimes 2 returns 100; any other criteria returns 50.
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                return value * HealTimes;
            }
            return value;
        }
    }
}
