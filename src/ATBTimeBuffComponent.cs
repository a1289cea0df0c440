using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// ATB speed buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ATBTimeBuffComponent")]
    public class ATBTimeBuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Multiplier applied to the ATB gain asked for with the "ATBTimeBuff" criteria; 1 leaves
        /// it unchanged, 0.5 makes the gauge fill at half speed.
        /// </summary>
        public float ATBRate = 1;

        /// <summary>
        /// Initialize Criteria
        /// </summary>
        ATBTimeBuffComponent()
        {
            Criteria = "ATBTimeBuff";
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(SerializeFloat(ATBRate));
        }

        public override void Deserialize(List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                // Parses with the current culture, the same culture ToString used in Serialize.
                ATBRate = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Apply ATB ratio
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                return value * ATBRate;
            }

            return value;
        }
    }
}
