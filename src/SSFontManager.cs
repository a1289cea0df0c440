using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    // GalriVo Font Manager
    public class SSFontManager
    {
        // Font slot store the all font we load at first time, and the key can get the font path.
        private static Dictionary<string, string> m_FontDB = new Dictionary<string, string>();

        // Key array
        private static string[] m_KeyArray;

        // Default font (code validation.)
        private static Font m_DefaultFont;

        // Get key array
        public static string[] Keys
        {
            get
            {
                return m_KeyArray;
            }
        }

        // Load font
        public static bool Load(LocalizationContent content)
        {
            int languageIndex = -1;

            if(null != content)
            {
                // Picks the first language column whose name contains the current locale string.
                int index = content.languages.FindIndex((language) =>
                {
                    return language.Contains(SSLocalization.Instance.CurrentLangage);
                }
                );

                if (index != -1)
                {
                    languageIndex = index;
                }
                else
                {
                    // An unknown language leaves the earlier font table and key array unchanged.
                    return false;
                }

                m_FontDB = new Dictionary<string, string>(content.fonts.Count);

                // Build a sheet store the font what has path and key.
                for(int i = 0; i < content.fonts.Count; i++)
                {
                    // Assumes every font row has a value for the language column, and throws on a
                    // duplicate font id.
                    m_FontDB.Add(content.fonts[i].id, content.fonts[i].values[languageIndex]);
                }
            }

            // Create default font
            m_DefaultFont = Resources.GetBuiltinResource<Font>("Arial.ttf");

            // Stored it into the array, easy to get, to access.
            if (m_FontDB.Keys.Count > 0)
            {
                m_KeyArray = new string[m_FontDB.Keys.Count];
                m_FontDB.Keys.CopyTo(m_KeyArray, 0);
            }

            return true;
        }
		
        // Load the font through the key.
        public static Font GetFont(string key)
        {
            if (!string.IsNullOrEmpty(key) && ContainsFont(key))
            {
                // Fonts are loaded from Resources/Fonts on every call; nothing is cached here.
                Font font = Resources.Load<Font>(string.Format("Fonts/{0}", m_FontDB[key]));

                if (null != font)
                {
                    return font;
                }
            }

            Debug.LogWarning("Couldn't get the font: " + key);
            return m_DefaultFont;
        }

        public static bool ContainsFont(string key)
        {
            return (null != m_FontDB && m_FontDB.ContainsKey(key));
        }

        public static bool TryGetFont(string key, out Font font)
        {
            font = null;

            if (ContainsFont(key))
            {
                // GetFont can still return the default font, and this still reports true in that
                // case.
                font = SSFontManager.GetFont(key);
                return true;
            }

            return false;
        }
    }
}
