using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Keeps the level in progress on the device, so a battle cut off by a crash or a kill can be
    /// resumed after the next login. It owns one RecoverableGameData, saves it at each step of the
    /// level (before entering, while fighting, before the exit request) together with the step
    /// reached, and rebuilds the level from it.
    /// </summary>
    public class GameRecoveryManager
    {
        /// <summary>
        /// The step of the saved level, as GetUnfinishedLevelState reports it.
        /// </summary>
        public enum RecoverableProgressionState
        {
            /// <summary>No level to recover.</summary>
            Start = 0,
            /// <summary>Entering was requested: level settings, team, helper and wallet are saved.</summary>
            InitialInvenRead = 1,
            /// <summary>The battle was running: the field (wave, monsters, gems, buffs) is saved too.</summary>
            CombatPlay = 2,
            /// <summary>The battle was won and the exit request was on its way: the rewards are saved.</summary>
            Result = 3,
        }

        private const string GAME_DATA_KEY = "RecoverableGameData";
        private const string STATE_KEY = "RecoverableProgressionState";

        private static GameRecoveryManager m_Instance;

        public static GameRecoveryManager Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new GameRecoveryManager();
                }
                return m_Instance;
            }
        }

        private RecoverableGameData m_GameData;

        private RecoverableProgressionState m_State = RecoverableProgressionState.Start;

        /// <summary>
        /// Set once a level is rebuilt from saved data: the team and bag then hold the saved
        /// values, so the client logs in again once the level is over, and pop-ups wait.
        /// </summary>
        public bool ShouldRelogin { get; set; }

        /// <summary>
        /// The saved level, or null when there is none.
        /// </summary>
        public RecoverableGameData GameData
        {
            get { return m_GameData; }
        }

        public RecoverableGameData.FriendInfoSaveData SelectedFriendData
        {
            get { return null != m_GameData ? m_GameData.SelectedFriendData : null; }
        }

        public ReplyEnterLevelSchema EnterLevelData
        {
            get { return null != m_GameData ? m_GameData.EnterLevelData : null; }
        }

        public string EnterLevelID
        {
            get
            {
                string levelID = null != m_GameData ? m_GameData.EnterLevelID : null;
                return null != levelID ? levelID : string.Empty;
            }
        }

        public string EnterLevelName
        {
            get
            {
                string levelName = null != m_GameData ? m_GameData.EnterLevelName : null;
                return null != levelName ? levelName : string.Empty;
            }
        }

        private GameRecoveryManager()
        {
        }

        public int GetUnfinishedLevelState()
        {
            return (int)m_State;
        }

        #region saving
        /// <summary>
        /// Starts a new save when entering a level is requested.
        /// </summary>
        public bool SerializeWhenRequestEnterLevel()
        {
            m_GameData = new RecoverableGameData();
            bool result = m_GameData.SerializeWhenRequestEnterLevel();
            SetState(RecoverableProgressionState.InitialInvenRead);
            return result;
        }

        /// <summary>
        /// Saves the running battle; called once the game is built and whenever the app is paused.
        /// </summary>
        public bool SerializeWhenEnteredLevel()
        {
            if (null == m_GameData)
            {
                m_GameData = new RecoverableGameData();
            }
            bool result = m_GameData.SerializeWhenEnteredLevel();
            SetState(RecoverableProgressionState.CombatPlay);
            return result;
        }

        /// <summary>
        /// Saves the won battle's rewards before the exit request, so the result can still be shown
        /// if the app stops before the reply.
        /// </summary>
        public bool SerializeWhenRequestExitLevel()
        {
            if (null == m_GameData)
            {
                m_GameData = new RecoverableGameData();
            }
            bool result = m_GameData.SerializeWhenRequestExitLevel();
            SetState(RecoverableProgressionState.Result);
            return result;
        }

        /// <summary>
        /// Forgets the saved level, on the device too.
        /// </summary>
        public void ClearData()
        {
            m_GameData = null;
            m_State = RecoverableProgressionState.Start;
            PlayerPrefs.DeleteKey(GAME_DATA_KEY);
            PlayerPrefs.DeleteKey(STATE_KEY);
            PlayerPrefs.Save();
        }

        private void SetState(RecoverableProgressionState state)
        {
            m_State = state;
            Save();
        }

        private void Save()
        {
            if (null == m_GameData)
            {
                return;
            }

            try
            {
                PlayerPrefs.SetString(GAME_DATA_KEY, JsonConvert.SerializeObject(m_GameData, GetSerializerSettings()));
                PlayerPrefs.SetInt(STATE_KEY, (int)m_State);
                PlayerPrefs.Save();
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("GameRecoveryManager couldn't save the level: {0}", e.Message));
            }
        }
        #endregion

        #region restoring
        /// <summary>
        /// Reads the level saved on the device, at start-up; anything unreadable is dropped.
        /// </summary>
        public bool DeserializeSavedGameData()
        {
            m_GameData = null;
            m_State = RecoverableProgressionState.Start;

            int state = PlayerPrefs.GetInt(STATE_KEY, (int)RecoverableProgressionState.Start);
            string data = PlayerPrefs.GetString(GAME_DATA_KEY, string.Empty);
            if (state <= (int)RecoverableProgressionState.Start || string.IsNullOrEmpty(data)
                || !Enum.IsDefined(typeof(RecoverableProgressionState), state))
            {
                return false;
            }

            try
            {
                m_GameData = JsonConvert.DeserializeObject<RecoverableGameData>(data, GetSerializerSettings());
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("GameRecoveryManager couldn't read the saved level: {0}", e.Message));
                m_GameData = null;
            }

            if (null == m_GameData)
            {
                ClearData();
                return false;
            }

            m_State = (RecoverableProgressionState)state;
            return true;
        }

        /// <summary>
        /// Resumes the saved level with the level data the server sent again.
        /// </summary>
        public bool RetryLevel(ReplyEnterLevelSchema enterLevelData)
        {
            if (null == m_GameData || null == enterLevelData)
            {
                return false;
            }
            m_GameData.EnterLevelData = enterLevelData;
            return DeserializeUnfinishedLevel();
        }

        /// <summary>
        /// Rebuilds the saved level and loads the battle: wallet, team and level first; for a
        /// battle that was running, the field follows once the game is built (hero HP and action
        /// point, wave, gems, team buffs, rewards) and once the wave is set up (monsters).
        /// </summary>
        public bool DeserializeUnfinishedLevel()
        {
            if (null == m_GameData || null == m_GameData.EnterLevelData)
            {
                Debug.LogError("GameRecoveryManager has no level data to resume.");
                return false;
            }

            ShouldRelogin = true;

            m_GameData.DeseiralizeBagInfo();
            if (null != m_GameData.MemberList)
            {
                m_GameData.DeserializeHeroTeam();
                // The saved team was appended to the team list; the battle fights with it.
                TeamSystem.Instance.ActiveTeamIndex = TeamSystem.Instance.TeamList.Count - 1;
            }
            m_GameData.DeserializeLevel();

            if (RecoverableProgressionState.CombatPlay == m_State)
            {
                GameBuilderComponent.OnAfterGameBuiltDelegator += OnAfterGameBuilt;
            }

            Application.LoadLevel("GamePlay");
            return true;
        }

        private void OnAfterGameBuilt()
        {
            if (null != m_GameData)
            {
                m_GameData.DeserializeAfterGameBuilt();
                WaveComponent.OnAfterWaveSetupDelegator += OnAfterWaveSetup;
            }
        }

        private void OnAfterWaveSetup()
        {
            if (null != m_GameData)
            {
                m_GameData.DeserializeWaveSetup();
            }
        }

        /// <summary>
        /// Prepares the result of a saved won level: the level and its settings come back so the
        /// result page can send the exit request.
        /// </summary>
        public bool ShowResult()
        {
            if (null == m_GameData)
            {
                return false;
            }

            ShouldRelogin = true;
            m_GameData.DeserializeLevel();
            if (!LevelSystem.Instance.IsValidLevel)
            {
                LevelSystem.Instance.LevelID = m_GameData.ContainExitLevelID ? m_GameData.ExitLevelID : m_GameData.EnterLevelID;
            }
            LevelSystem.Instance.IsFinished = true;
            return true;
        }

        /// <summary>
        /// A tutorial level is not resumed but played again from its start: the wallet goes back to
        /// what it held before the tutorial level and the save is dropped.
        /// </summary>
        public bool RecoverTutorialData()
        {
            if (null == m_GameData || !m_GameData.IsTutorial)
            {
                return false;
            }

            m_GameData.DeseiralizeBagInfo();
            ClearData();
            return true;
        }
        #endregion

        #region serializer
        private static JsonSerializerSettings m_SerializerSettings;

        private static JsonSerializerSettings GetSerializerSettings()
        {
            if (null == m_SerializerSettings)
            {
                m_SerializerSettings = new JsonSerializerSettings();
                m_SerializerSettings.ContractResolver = new SaveDataContractResolver();
                m_SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            }
            return m_SerializerSettings;
        }

        /// <summary>
        /// The save data are [Serializable] classes with protected fields, so every field of them
        /// is written, and a class with no parameterless constructor (GemInfoSaveData) is made
        /// without running one; the protobuf schemas inside (level data, drops, ranks) are written
        /// by their public properties.
        /// </summary>
        private class SaveDataContractResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (IsSaveDataType(objectType) && null == objectType.GetConstructor(Type.EmptyTypes))
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            private static bool IsSaveDataType(Type type)
            {
                return (type.Attributes & TypeAttributes.Serializable) != 0
                    && !type.IsDefined(typeof(ProtoBuf.ProtoContractAttribute), false);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (IsSaveDataType(objectType))
                {
                    List<MemberInfo> fields = new List<MemberInfo>();
                    foreach (FieldInfo field in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if ((field.Attributes & FieldAttributes.NotSerialized) == 0)
                        {
                            fields.Add(field);
                        }
                    }
                    return fields;
                }
                return base.GetSerializableMembers(objectType);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo && IsSaveDataType(member.DeclaringType))
                {
                    property.Readable = true;
                    property.Writable = true;
                }
                return property;
            }
        }
        #endregion
    }
}
