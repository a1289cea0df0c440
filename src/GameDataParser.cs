using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Keeps the player's profile and this device's private code in PlayerPrefs, under keys of
    /// their own for each server type, so every server keeps its own account on the device.
    /// </summary>
    public class GameDataParser
    {
        private const string PLAYER_DATA_KEY = "PlayerData";

        private const string DEVICE_DATA_KEY = "DeviceData";

        private static GameDataParser m_Instance;

        public static GameDataParser Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new GameDataParser();
                }
                return m_Instance;
            }
        }

        private GameDataParser()
        {
        }

        private string PlayerDataKey
        {
            get { return string.Format("{0}_{1}", ServerIPConfig.Instance.CurrentServerType, PLAYER_DATA_KEY); }
        }

        private string DeviceDataKey
        {
            get { return string.Format("{0}_{1}", ServerIPConfig.Instance.CurrentServerType, DEVICE_DATA_KEY); }
        }

        /// <summary>
        /// Loads the data kept for the server type just chosen. With none kept, the player data of
        /// the previous server is dropped, so it never logs in to the new one.
        /// </summary>
        public void LoadPlayerPreferanceByServerType()
        {
            if (false == LoadFromPlayerPrefs())
            {
                PlayerSystem.Instance.ResetData();
            }
        }

        /// <summary>
        /// Returns true when a player profile was loaded. Without one PlayerSystem is left as it
        /// was.
        /// </summary>
        public bool LoadFromPlayerPrefs()
        {
            if (PlayerPrefs.HasKey(DeviceDataKey))
            {
                PlayerSystem.Instance.DeserializeDeviceData(PlayerPrefs.GetString(DeviceDataKey));
            }

            if (PlayerPrefs.HasKey(PlayerDataKey))
            {
                return PlayerSystem.Instance.DeserializePlayerData(PlayerPrefs.GetString(PlayerDataKey));
            }
            return false;
        }

        public void SaveToPlayerPrefs()
        {
            string data;
            if (PlayerSystem.Instance.SerializePlayerData(out data))
            {
                PlayerPrefs.SetString(PlayerDataKey, data);
            }
            if (PlayerSystem.Instance.SerializeDeviceData(out data))
            {
                PlayerPrefs.SetString(DeviceDataKey, data);
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Forgets the account of the current server type, on the device and in PlayerSystem.
        /// </summary>
        public void DeleteData()
        {
            PlayerPrefs.DeleteKey(PlayerDataKey);
            PlayerPrefs.DeleteKey(DeviceDataKey);
            PlayerPrefs.Save();

            PlayerSystem.Instance.ResetData();
            PlayerSystem.Instance.DevicePrivateCode = string.Empty;
        }
    }
}
