using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The servers a developer build may use: for each server type and patch type, the game
    /// server and the content server. The table is read from the TextAsset
    /// "GameData/ServerIPConfig" (a JSON list of Entry). Without that table every pair is offered
    /// and each one gives the addresses already in the settings, so the host's settings stay in
    /// force.
    /// </summary>
    public class ServerIPConfig
    {
        /// <summary>
        /// The order is the order of the server toggles on the entry settings panel.
        /// </summary>
        public enum ServerType
        {
            Develop,
            Staging,
            Release,
        }

        /// <summary>
        /// The order is the order of the patch toggles on the entry settings panel.
        /// </summary>
        public enum PatchType
        {
            Develop,
            Staging,
            Release,
        }

        public class Entry
        {
            public ServerType Server;
            public PatchType Patch;
            public string GameServerName;
            public string GameServerIP;
            public string EditorServerIP;
            public string PatchVersion;
        }

        private static ServerIPConfig m_Instance;

        private List<Entry> m_Entries;

        public static ServerIPConfig Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new ServerIPConfig();
                }
                return m_Instance;
            }
        }

        private ServerIPConfig()
        {
            CurrentServerType = ServerType.Release;
            CurrentPatchType = PatchType.Release;
            m_Entries = LoadEntries();
        }

        public ServerType CurrentServerType { get; set; }

        public PatchType CurrentPatchType { get; set; }

        /// <summary>
        /// The chosen pair as text, "ServerType/PatchType" (e.g. "Release/Release"), as it is kept
        /// in PlayerPrefs. Setting a key that names no pair changes nothing.
        /// </summary>
        public static string CurrentKey
        {
            get
            {
                return string.Format("{0}/{1}", Instance.CurrentServerType, Instance.CurrentPatchType);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                string[] parts = value.Split('/');
                ServerType server;
                PatchType patch;
                if (parts.Length == 2
                    && Enum.TryParse(parts[0], out server) && Enum.IsDefined(typeof(ServerType), server)
                    && Enum.TryParse(parts[1], out patch) && Enum.IsDefined(typeof(PatchType), patch))
                {
                    Instance.CurrentServerType = server;
                    Instance.CurrentPatchType = patch;
                }
            }
        }

        public static string GameServerName
        {
            get
            {
                Entry entry = Instance.CurrentEntry;
                return (null != entry) ? entry.GameServerName : ClientRequester.SERVICE_SERVER_NAME;
            }
        }

        public static string GameServerIP
        {
            get
            {
                Entry entry = Instance.CurrentEntry;
                return (null != entry) ? entry.GameServerIP : ClientRequester.SERVICE_SERVER_IP;
            }
        }

        public static string EditorServerIP
        {
            get
            {
                Entry entry = Instance.CurrentEntry;
                return (null != entry) ? entry.EditorServerIP : ContentManager.SERVER_HOST;
            }
        }

        public static string PatchVersion
        {
            get
            {
                Entry entry = Instance.CurrentEntry;
                return (null != entry) ? entry.PatchVersion : ContentManager.PATCH_VERSION;
            }
        }

        /// <summary>
        /// True when the server type can be used with the patch type.
        /// </summary>
        public bool Contains(ServerType server, PatchType patch)
        {
            if (null == m_Entries)
            {
                return true;
            }
            return null != m_Entries.Find(each => each.Server == server && each.Patch == patch);
        }

        private Entry CurrentEntry
        {
            get
            {
                if (null == m_Entries)
                {
                    return null;
                }
                return m_Entries.Find(each => each.Server == CurrentServerType && each.Patch == CurrentPatchType);
            }
        }

        private static List<Entry> LoadEntries()
        {
            TextAsset asset = Resources.Load(PathConfig.GAMEDATA_PATH + "ServerIPConfig", typeof(TextAsset)) as TextAsset;
            if (null == asset || string.IsNullOrEmpty(asset.text))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<List<Entry>>(asset.text);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("ServerIPConfig: {0}", e.Message));
            }
            return null;
        }
    }
}
