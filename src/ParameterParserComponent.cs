using System.Globalization;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Holds the string parameters of the last cast of its skill object and reads them by index.
    /// Hero casts: [0] object name, [1] hero slot, [2] skill type, [3..] skill arguments. Monster
    /// casts: [0] skill prefab name, [1] monster index, [2..] skill arguments. A missing or
    /// unreadable entry reads as empty, 0 or false.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ParameterParserComponent")]
    public class ParameterParserComponent : MonoBehaviour
    {
        protected string[] m_Parameters = new string[0];

        public string[] Parameters
        {
            get { return m_Parameters; }
            set { m_Parameters = null != value ? value : new string[0]; }
        }

        public string GetString(int index)
        {
            if (index >= 0 && index < m_Parameters.Length && null != m_Parameters[index])
            {
                return m_Parameters[index].Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// A decimal entry is cut to its whole part, e.g. "3.0" gives 3.
        /// </summary>
        public int GetInt(int index)
        {
            string text = GetString(index);
            int intValue;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                return intValue;
            }
            float floatValue;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
            {
                return (int)floatValue;
            }
            return 0;
        }

        public float GetFloat(int index)
        {
            float value;
            if (float.TryParse(GetString(index), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0f;
        }

        /// <summary>
        /// "true"/"false" in any case, or a number where anything but 0 is true.
        /// </summary>
        public bool GetBool(int index)
        {
            string text = GetString(index);
            bool boolValue;
            if (bool.TryParse(text, out boolValue))
            {
                return boolValue;
            }
            return GetFloat(index) != 0f;
        }

        /// <summary>
        /// The hero in the slot whose index the entry holds, or null.
        /// </summary>
        public GameObject GetHeroByIndex(int index)
        {
            if (null != HeroTeamComponent.Current && !string.IsNullOrEmpty(GetString(index)))
            {
                return HeroTeamComponent.Current.GetHeroByIndex(GetInt(index));
            }
            return null;
        }
    }
}
