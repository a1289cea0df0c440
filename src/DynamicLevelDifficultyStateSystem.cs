using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The best difficulty the player has cleared on each dynamic difficulty level, kept on the
    /// device per player under the composed level ID ("land-faction-act-level"). A level never
    /// cleared reads 0.
    /// </summary>
    public class DynamicLevelDifficultyStateSystem
    {
        private const string KEY_PREFIX = "DynamicLevelBestRecord";

        private static DynamicLevelDifficultyStateSystem m_Instance;

        public static DynamicLevelDifficultyStateSystem Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new DynamicLevelDifficultyStateSystem();
                }
                return m_Instance;
            }
        }

        private Dictionary<string, float> m_BestRecords = new Dictionary<string, float>();

        private string m_PlayerID = string.Empty;

        private DynamicLevelDifficultyStateSystem()
        {
        }

        /// <summary>
        /// Starts over for the player now logged in; records are read again as they are asked for.
        /// </summary>
        public bool Initialize()
        {
            m_PlayerID = GetPlayerID();
            m_BestRecords = new Dictionary<string, float>();
            return true;
        }

        public float GetBestRecord(string levelID)
        {
            if (string.IsNullOrEmpty(levelID))
            {
                return 0f;
            }

            CheckPlayer();
            float record;
            if (!m_BestRecords.TryGetValue(levelID, out record))
            {
                record = PlayerPrefs.GetFloat(GetKey(levelID), 0f);
                m_BestRecords[levelID] = record;
            }
            return record;
        }

        /// <summary>
        /// Keeps the difficulty only when it beats the record, e.g. 3.5 after 4.0 changes nothing.
        /// </summary>
        public void SetBestRecord(string levelID, float difficulty)
        {
            if (string.IsNullOrEmpty(levelID) || difficulty <= GetBestRecord(levelID))
            {
                return;
            }

            m_BestRecords[levelID] = difficulty;
            PlayerPrefs.SetFloat(GetKey(levelID), difficulty);
            PlayerPrefs.Save();
        }

        private string GetKey(string levelID)
        {
            return string.Format("{0}_{1}_{2}", KEY_PREFIX, m_PlayerID, levelID);
        }

        private void CheckPlayer()
        {
            // A new login on the same device must not see the previous player's records.
            string playerID = GetPlayerID();
            if (playerID != m_PlayerID)
            {
                Initialize();
            }
        }

        private static string GetPlayerID()
        {
            if (null != PlayerSystem.Instance.PlayerInfo && null != PlayerSystem.Instance.PlayerInfo.PlayerID)
            {
                return PlayerSystem.Instance.PlayerInfo.PlayerID;
            }
            return string.Empty;
        }
    }
}
