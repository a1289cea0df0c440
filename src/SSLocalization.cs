/*
 * Looks up localized strings by id for one chosen language. The singleton is created on first
 * access and restores the saved language from PlayerPrefs; Load then finds that language's column
 * in the content tables, falling back to the default language, and builds one id-to-text
 * dictionary from the UI, content and message tables before loading fonts. An optional
 * SymbolConvert rewrites stored texts once at load, while BuildString reshapes each text every
 * time it is read. The locale list maps codes to display names and numeric ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class SSLocalization
    {
        // 字串自定義符號轉換
        public delegate bool SymbolConvertDelegate(string inputString, out string outputString);

        // 字串惡搞 (調整格式)
        public delegate string BuildStringDelegate(string inputString);

        /// <summary>
        /// Pairs a locale code with a numeric id for GetIDByLocale and a display name for
        /// GetCurrentLocaleDescription.
        /// </summary>
        public class LocaleConfig
        {
            public LocaleConfig(int id, string locale, string description)
            {
                ID = id;
                Locale = locale;
                Description = description;
            }

            public int ID;
            public string Locale;
            public string Description;
        }

        private static SSLocalization m_Instance;

        // 目前語系
        private string m_CurrentLanguage;
        
        // 語系的index，用來比對資料
        private int m_LanguageIndex;

        private Dictionary<string, string> m_LocDB = new Dictionary<string, string>();

        // 預設語系
        private readonly string m_DefaultLanguage = "TraditionalChinese#zh-tw";

        // 預設Unknown國家
        private readonly string m_Unknown = "Unknown";

        // [key] 字串陣列, 可顯示其存在Key
        private string[] m_KeyArray;

        // [Property] Key
        public string[] Keys { get { return m_KeyArray; } }

        public SymbolConvertDelegate SymbolConvert;
        public BuildStringDelegate BuildString;
        private SSLocalization() { }

        public static SSLocalization Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new SSLocalization();
                    if (null != m_Instance)
                    {
                        // The saved language is restored here, before any Load, so Load matches
                        // against it.
                        m_Instance.LoadFromPlayerPreference();
                    }
                }

                return m_Instance;
            }
        }

        // with Locale and description
        protected List<LocaleConfig> m_LocaleConfigList = new List<LocaleConfig>()
        {
            new LocaleConfig(1, "en-us", "English"),
            new LocaleConfig(2, "zh-tw", "繁體中文"),
        };

        public List<LocaleConfig> LocaleConfigList
        {
            get { return m_LocaleConfigList; }
        }

        public string CurrentLangage
        {
            get
            {
                return m_CurrentLanguage;
            }

            set
            {
                // Assigning saves to PlayerPrefs at once, but the string dictionary is not rebuilt
                // until Load runs again.
                m_CurrentLanguage = value;
                SaveToPlayerPreference();
            }
        }

        // 取得暫存語系號
        public void LoadFromPlayerPreference()
        {
            // The saved language is read back; with no key it stays null until GetLocale fills it.
            if(PlayerPrefs.HasKey("CurrentLanguage") )
            {
                m_CurrentLanguage = PlayerPrefs.GetString("CurrentLanguage");
            }
            else
            {
                ;
            }
        }
            // 紀錄語系號
        public void SaveToPlayerPreference()
        {
            PlayerPrefs.SetString("CurrentLanguage", m_CurrentLanguage);
        }

        // 取得語系號
        public string GetLocale()
        {
            if (string.IsNullOrEmpty(m_CurrentLanguage))
            {
                // An empty language is filled from GetSystemLocale, which always returns "zh-tw";
                // this value is not saved to PlayerPrefs.
                m_CurrentLanguage = GetSystemLocale();
            }

            return m_CurrentLanguage;
        }

        // 回傳目前Locale國家
        public string GetCurrentLocaleDescription()
        {
            // Matching is by substring: with no language set, the default
            // "TraditionalChinese#zh-tw" contains "zh-tw" and gives the second entry's
            // description; no match gives "Unknown".
            var locale = (!string.IsNullOrEmpty(m_CurrentLanguage)) ? m_CurrentLanguage : m_DefaultLanguage;
            if (null != m_LocaleConfigList)
            {
                for (int i = 0; i < m_LocaleConfigList.Count; ++i)
                {
                    if (locale.Contains(m_LocaleConfigList[i].Locale))
                    {
                        return m_LocaleConfigList[i].Description;
                    }
                }
            }

            return m_Unknown;
        }

        protected string GetSystemLocale()
        {
            return "zh-tw";
        }

        // 載入語系檔
        public bool Load()
        {
            return Load(ContentManager.Instance.GetLocalizationContent());
        }

        // 載入語系檔
        public bool Load(LocalizationContent content)
        {
            // Ensures m_CurrentLanguage is non-empty before it is passed to string.Contains, which
            // throws on null.
            GetLocale();

            if (null != content)
            {
                // Picks the first language entry containing the current language text, so a short
                // code like "zh-tw" matches a longer entry that includes it.
                int index = content.languages.FindIndex((language) =>
                {
                    return language.Contains(m_CurrentLanguage);
                }
                );

                if (index != -1)
                {
                    m_LanguageIndex = index;
                }
                else
                {
                    index = content.languages.FindIndex((language) =>
                    {
                        return language.Contains(m_DefaultLanguage);
                    }
                    );

                    if (index != -1)
                    {
                        m_LanguageIndex = index;
                        // On fallback the current language becomes the default in memory only,
                        // without saving; if neither matches, Load returns false and the previous
                        // dictionary stays.
                        m_CurrentLanguage = m_DefaultLanguage;
                    }
                    else
                    {
                        return false;
                    }
                }

                // 加入語系檔列表
                m_LocDB = new Dictionary<string, string>(content.locUI.Count + content.locContent.Count);

                // 置入UI語系檔
                for (int i = 0; i < content.locUI.Count; ++i)
                {
                    // Duplicate ids keep the first text seen and only log the rest, so UI entries
                    // win over content entries, which win over message entries.
                    if (!m_LocDB.ContainsKey(content.locUI[i].id))
                    {
                        m_LocDB.Add(content.locUI[i].id, content.locUI[i].values[m_LanguageIndex]);
                    }
                    else
                    {
                        Debug.LogWarning("Key conflict id: " + content.locUI[i].id + " : " + content.locUI[i].values[m_LanguageIndex]);
                    }
                }

                // 置入文章內容語系檔
                for (int i = 0; i < content.locContent.Count; ++i)
                {
                    if (!m_LocDB.ContainsKey(content.locContent[i].id))
                    {
                        m_LocDB.Add(content.locContent[i].id, content.locContent[i].values[m_LanguageIndex]);
                    }
                    else
                    {
                        Debug.LogWarning("Key conflict id: " + content.locContent[i].id + " : " + content.locContent[i].values[m_LanguageIndex]);
                    }
                }

                // 置入訊息語系檔
                for (int i = 0; i < content.locMessage.Count; ++i)
                {
                    if (!m_LocDB.ContainsKey(content.locMessage[i].id))
                    {
                        m_LocDB.Add(content.locMessage[i].id, content.locMessage[i].values[m_LanguageIndex]);
                    }
                    else
                    {
                        Debug.LogWarning("Key conflict id: " + content.locMessage[i].id + " : " + content.locMessage[i].values[m_LanguageIndex]);
                    }
                }

                //Store keys to key array.(Could get name list from key array)
                m_KeyArray = new string[m_LocDB.Count];
                // Keys are copied before symbol conversion; conversion changes values only, so the
                // array stays valid.
                m_LocDB.Keys.CopyTo(m_KeyArray, 0);

                if (null != SymbolConvert)
                {
                    // Converted texts are gathered first and written afterwards, since assigning
                    // into m_LocDB while enumerating it would throw.
                    Dictionary<string, string> symTemp = new Dictionary<string, string>();

                    foreach(KeyValuePair<string, string> pair in m_LocDB)
                    {
                        string converted;

                        if (SymbolConvert(pair.Value, out converted))
                        {
                            symTemp.Add(pair.Key, converted);
                        }
                    }

                    foreach(KeyValuePair<string, string> pair in symTemp)
                    {
                        m_LocDB[pair.Key] = pair.Value;
                        Debug.Log("Applying loc: " + pair.Value);
                    }
                }

                // 載入字型
                SSFontManager.Load(content);
            }

            // Also returns true when content is null, leaving the tables as they were.
            return true;
        }

        public string GetString(string key)
        {
            string result = string.Empty;

            // TryGetString has already applied BuildString.
            if(TryGetString(key, out result))
            {
                return result;
            }

            // A missing key yields "Fix me: " plus the key instead of an empty string.
            return "Fix me: " + key;
        }

        public bool ContainsString(string key)
        {
            if(!string.IsNullOrEmpty(key))
            {
                // Null or empty keys are filtered first because Dictionary.ContainsKey throws on
                // null.
                return m_LocDB.ContainsKey(key);
            }

            return false;
        }

       public bool TryGetString(string key, out string result)
        {
            result = string.Empty;

            if (ContainsString(key) )
            {
                if (null != BuildString)
                    {
                        // BuildString runs on every lookup and its result is not stored back.
                        result = BuildString(m_LocDB[key]);
                    }
                    else
                    {
                        result = m_LocDB[key];
                    }

                    return true;
                }
            
            return false;
        }

        public int GetIDByLocale(string locale)
        {
            if (!string.IsNullOrEmpty(locale))
            {
                for (int i = 0; i < m_LocaleConfigList.Count; ++i)
                {
                    // Unlike the description lookup this needs an exact match: "zh-tw" gives 2,
                    // while "TraditionalChinese#zh-tw" or an unknown code gives 0.
                    if (m_LocaleConfigList[i].Locale.Equals(locale))
                    {
                        return m_LocaleConfigList[i].ID;
                    }
                }
            }

            return 0;
        }
    }
}
