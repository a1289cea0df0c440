using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Deals damage to the owner on each trigger, using Power, EquipmentPower and PowerTimes.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/DamageOverTimeBuffComponent")]
    public class DamageOverTimeBuffComponent : BuffDebuffComponent
    {
        public float Power;
        public float EquipmentPower;
        public float PowerTimes = 1;

        /// <summary>
        /// Field order Power, EquipmentPower, PowerTimes; subclasses add their values after these
        /// three.
        /// </summary>
        public override void Serialize(out System.Collections.Generic.List<string> parameter)
        {
            parameter = new System.Collections.Generic.List<string>(3);
            parameter.Add(Power.ToString());
            parameter.Add(EquipmentPower.ToString());
            parameter.Add(PowerTimes.ToString());
        }

        public override void Deserialize(System.Collections.Generic.List<string> parameter)
        {
            if (null != parameter && parameter.Count > 2)
            {
                Power = float.Parse(parameter[0]);
                EquipmentPower = float.Parse(parameter[1]);
                PowerTimes = float.Parse(parameter[2]);
            }
        }

        protected override void OnTrigger()
        {
            // Resets the shared static damage parameters first so values left from other calls do
            // not carry over.
            ApplyDamage.ResetParameters();
            ApplyDamage.Power = Power;
            ApplyDamage.PowerTimes = PowerTimes;
            ApplyDamage.EquipmentPower = EquipmentPower;
            ApplyDamage.Apply(null, this.gameObject);
        }
    }
}
