/*
 * Each time the base Update fires OnTrigger, this buff deals damage to its own object from Power,
 * EquipmentPower and PowerTimes. The three values are saved in that order.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/DamageOverTimeBuffComponent")]
    public class DamageOverTimeBuffComponent : BuffDebuffComponent
    {
        public float Power;
        public float EquipmentPower;
        public float PowerTimes = 1;

        /// <summary>
        /// Order of the entries: Power, EquipmentPower, PowerTimes; subclasses reuse it as their
        /// first three entries.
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
            // The static ApplyDamage state is reset first so no earlier caller's values leak in.
            ApplyDamage.ResetParameters();
            ApplyDamage.Power = Power;
            ApplyDamage.PowerTimes = PowerTimes;
            ApplyDamage.EquipmentPower = EquipmentPower;
            ApplyDamage.Apply(null, this.gameObject);
        }
    }
}
