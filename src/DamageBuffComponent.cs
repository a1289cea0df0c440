/*
 * Buff that multiplies values passed to ApplyEffect with the "DamageBuff" criteria by DamageTimes,
 * and saves that multiplier as its single parameter.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DamageBuffComponent")]
    public class DamageBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Multiplier; the default of 1 leaves values unchanged.
        /// </summary>
        public float DamageTimes = 1;

        private DamageBuffComponent()
        {
            Criteria = "DamageBuff";
        }

        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(1);
            parameter.Add(SerializeFloat(DamageTimes));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                DamageTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Example: criteria "DamageBuff" with value 100 and DamageTimes 1.5 returns 150; any other
        /// criteria returns 100.
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                return value * DamageTimes;
            }
            return value;
        }
    }
}
