/*
 * Each time the base Update fires OnTrigger, this buff heals its own object from Power,
 * EquipmentPower and PowerTimes. The three values are saved in that order.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/HealOverTimeBuffComponent")]
    public class HealOverTimeBuffComponent : BuffDebuffComponent
    {
        public float Power;
        public float EquipmentPower;
        public float PowerTimes = 1;

        /// <summary>
        /// Order of the entries: Power, EquipmentPower, PowerTimes, matching the indexes
        /// Deserialize reads.
        /// </summary>
        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(3);
            parameter.Add(SerializeFloat(Power));
            parameter.Add(SerializeFloat(EquipmentPower));
            parameter.Add(SerializeFloat(PowerTimes));
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            // With fewer than three entries nothing is read and the current values stay.
            if (null != parameter && parameter.Count > 2)
            {
                Power = DeserializeFloat(parameter[0]);
                EquipmentPower = DeserializeFloat(parameter[1]);
                PowerTimes = DeserializeFloat(parameter[2]);
            }
        }

        protected override void OnTrigger()
        {
            // The static ApplyHeal state is reset before this buff's values are set, then the heal
            // is applied with no source and this object as the target.
            ApplyHeal.ResetParameters();
            ApplyHeal.Power = Power;
            ApplyHeal.EquipmentPower = EquipmentPower;
            ApplyHeal.PowerTimes = PowerTimes;
            ApplyHeal.Apply(null, this.gameObject, true);
        }
    }
}
