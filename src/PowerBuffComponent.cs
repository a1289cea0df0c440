/*
 * A buff that multiplies a value by PowerTimes for the PowerBuff criteria and returns other values
 * unchanged. The factor comes either from saved state, as one float string, or from the skill info
 * parameters through ParseParameters. ParseParameters also sets one trigger count and turns off
 * instant triggering.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Damage buff debuff logic component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/PowerBuffComponent")]
    public class PowerBuffComponent : BuffDebuffComponent
    {
        public float PowerTimes = 1;

        /// <summary>
        /// Initialize Criteria
        /// </summary>
        PowerBuffComponent()
        {
            Criteria = "PowerBuff";
        }

        /// <summary>
        /// Serialize parameters
        /// </summary>
        public override void Serialize(out List<string> parameter)
        {
            parameter = new List<string>(1);

            parameter.Add(SerializeFloat(PowerTimes));
        }

        public override void Deserialize(List<string> parameter)
        {
            if (null != parameter && parameter.Count > 0)
            {
                PowerTimes = DeserializeFloat(parameter[0]);
            }
        }

        /// <summary>
        /// Parse parameters from skill info
        /// </summary>
        public override void ParseParameters()
        {
            // At least four parameters are needed because indexes 2 and 3 are read; with fewer,
            // every field keeps its value. The invariant culture makes a dot the decimal separator
            // whatever the device locale is.
            if (null != m_Data && null != m_Data.SkillInfo && null != m_Data.SkillInfo.Parameters && m_Data.SkillInfo.Parameters.Count >= 4)
            {
                TriggerCounts = 1;

                IsInstantTriggered = false;

                // Skip 0 and 1
                PowerTimes = float.Parse(m_Data.SkillInfo.Parameters[2], System.Globalization.CultureInfo.InvariantCulture);

                // 3 for interval
                Interval = float.Parse(m_Data.SkillInfo.Parameters[3], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Apply power ratio
        /// </summary>
        public override float ApplyEffect(float value, string criteria)
        {
            if (criteria == Criteria)
            {
                // With PowerTimes 1.5, a value of 200 becomes 300.
                return value * PowerTimes;
            }

            return value;
        }
    }
}
