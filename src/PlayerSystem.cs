/*
 * Keeps the player's profile and a projected stamina value up to date from server replies. The
 * singleton registers itself with PacketActionManager on first access, after which Process applies
 * each recognised reply in a group to the stored PlayerInfo and related fields.
 * GetStaminaAndNextRecoveryTime projects stamina from the server recovery start time and cycle
 * length, and the Stamina property reads through it. The profile and the device code can be saved
 * and restored as JSON, ShowRewards turns stored friend reward counts into a localized popup, and
 * VerifyPlayerName checks names.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace GalriVo.Inverse
{
    public class PlayerSystem : MonoBehaviour, IPacketProcessable
    {
        private PlayerInfo m_PlayerInfo;
        private static PlayerSystem m_Instance;

        /// <summary>
        /// Last projected stamina; reset to PlayerInfo.Stamina whenever the server sends a new base
        /// value, and advanced by GetStaminaAndNextRecoveryTime.
        /// </summary>
        private int m_CurrentStamina;

        public string DevicePrivateCode;
        public string ChangeDevicePlayerID;
        public DateTime ReceiveCodeRemainTimeStamp;

        public int RewardGold;
        public int HelpFriendCount;
        public int HelpAdvanturerCount;

        public PlayerInfo PlayerInfo
        {
            get
            {
                return m_PlayerInfo;
            }
            private set
            {

            }
        }

        public int Priority
        {
            get
            {
                return PacketActionManager.Process_Priority_DEFAULT;
            }
        }

        /// <summary>
        /// Length of one recovery cycle, in the same units as ServerTimeSystem.GetElapsedTime;
        /// stays 0 until a ReplyStaminaRecoverCyclePacket arrives.
        /// </summary>
        public float StaminaRecoveryTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Reading this can advance m_CurrentStamina as a side effect; it gives 0 when no
        /// projection is possible.
        /// </summary>
        public int Stamina
        {
            get
            {
                int stamina;
                float nextRecoverTime;

                if (GetStaminaAndNextRecoveryTime(out stamina, out nextRecoverTime))
                {
                    return stamina;
                }

                return 0;
            }
        }

        public int MaxStamina
        {
            get
            {
                if (null != m_PlayerInfo)
                {
                    return m_PlayerInfo.MaxStamina;
                }

                return 0;
            }
        }

        public static PlayerSystem Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    GameObject PlayerSystemGameObject = new GameObject("PlayerSystem");

                    m_Instance = PlayerSystemGameObject.AddComponent<PlayerSystem>();

                    ManagerList.Instance.AddInToList(PlayerSystemGameObject);

                    DontDestroyOnLoad(PlayerSystemGameObject);

                    // Registration with PacketActionManager is what lets Process receive server
                    // replies, and it happens only here, on first access.
                    PacketActionManager.Instance.Register(m_Instance);
                }

                return m_Instance;
            }
        }

        public void Process(ServerRepliedPacketGroup group)
        {
            // Each reply type is checked on its own in this order, so one group can update several
            // things; a login in the same group runs first and creates m_PlayerInfo for the
            // branches after it.
            if (group.Contains<LoginPacket>())
            {
                LoginPacket responsePacket = group.ReplyPacket<LoginPacket>();
                PlayerInfoSchema playerSchema = responsePacket.Data.PlayerInfo;

                m_PlayerInfo = new PlayerInfo(playerSchema);
                m_PlayerInfo.SessionID = responsePacket.Data.SessionID;
                m_CurrentStamina = m_PlayerInfo.Stamina;

                GameDataParser.Instance.SaveToPlayerPrefs();

                Debug.Log("TIME_TIME_TIME_TIME_TIME---- LoginPacket Stamina: " + m_CurrentStamina + " StaminaRecoverTime : " + m_PlayerInfo.StaminaRecoverTime);
            }

            // This and the later branches write into m_PlayerInfo, so a profile must already exist
            // from a login, UpdatePlayerInfo, DeserializePlayerData or the device-code branch.
            if (group.Contains<NotifyStaminaUpdatePacket>())
            {
                NotifyStaminaUpdatePacket responsePacket = group.ReplyPacket<NotifyStaminaUpdatePacket>();
                m_PlayerInfo.Stamina = responsePacket.Data.Stamina;
                // The new start time is what GetElapsedTime measures from, and the new stamina
                // becomes the base of the projection.
                m_PlayerInfo.StaminaRecoverTime = responsePacket.Data.StaminaRecoverStartTime;

                m_CurrentStamina = m_PlayerInfo.Stamina;

                Debug.Log("TIME_TIME_TIME_TIME_TIME---- NotifyStaminaUpdatePacket Stamina: " + m_CurrentStamina + " StaminaRecoverTime: " + m_PlayerInfo.StaminaRecoverTime);
            }

            if (group.Contains<ReplyPlayerLevelUpSchemaPacket>())
            {
                m_PlayerInfo.Level = group.ReplyPacket<ReplyPlayerLevelUpSchemaPacket>().Data.Level;
                m_PlayerInfo.Cost = group.ReplyPacket<ReplyPlayerLevelUpSchemaPacket>().Data.TeamCost;
                m_PlayerInfo.Stamina = group.ReplyPacket<ReplyPlayerLevelUpSchemaPacket>().Data.Stamina;

                // Max stamina comes from the local config row for the new level; with no row the
                // old maximum stays.
                ConfigContent.PlayerProperty property = ContentManager.Instance.GetPlayerProperty(m_PlayerInfo.Level);

                if (null != property)
                {
                    m_PlayerInfo.MaxStamina = property.stamina;
                }

                m_CurrentStamina = m_PlayerInfo.Stamina;
            }

            if (group.Contains<RewardPacket>())
            {
                m_PlayerInfo.Experience += group.ReplyPacket<RewardPacket>().Data.Experience;
            }

            if (group.Contains<ReplyRenewSessionIDPacket>())
            {
                m_PlayerInfo.SessionID = group.ReplyPacket<ReplyRenewSessionIDPacket>().Data.SessionID;
                GameDataParser.Instance.SaveToPlayerPrefs();
            }

            if (group.Contains<ReplyLevelProgressUpdateSchemaPacket>())
            {
                m_PlayerInfo.LevelProgress = group.ReplyPacket<ReplyLevelProgressUpdateSchemaPacket>().Data.Progress;
            }

            if (group.Contains<ReplyStaminaRecoverCyclePacket>())
            {
                StaminaRecoveryTime = (float)group.ReplyPacket<ReplyStaminaRecoverCyclePacket>().Data.StaminaRecoverCycle;
            }

            if (group.Contains<ReplyFriendRewardPacket>())
            {
                // The counts and gold are held until ShowRewards reads them.
                RewardGold = (int)group.ReplyPacket<ReplyFriendRewardPacket>().Data.Gold;
                HelpFriendCount = (int)group.ReplyPacket<ReplyFriendRewardPacket>().Data.FriendCount;
                HelpAdvanturerCount = (int)group.ReplyPacket<ReplyFriendRewardPacket>().Data.NonFriendCount;
            }

            if (group.Contains<ReplyChangeDeviceCodePacket>())
            {
                m_PlayerInfo.ChangeDeviceCode = group.ReplyPacket<ReplyChangeDeviceCodePacket>().Data.InheritCode;
                m_PlayerInfo.CodeRemainTime = group.ReplyPacket<ReplyChangeDeviceCodePacket>().Data.RemainTime;
                // Local time at which CodeRemainTime was received, kept next to it.
                ReceiveCodeRemainTimeStamp = DateTime.Now;
            }

            if (group.Contains<ReplyDevicePrivateCodePacket>())
            {
                ReplyDevicePrivateCodePacket responsePacket = group.ReplyPacket<ReplyDevicePrivateCodePacket>();
                // An empty private code leaves everything unchanged; otherwise a blank profile is
                // created if none exists so the ids have somewhere to go.
                if (!string.IsNullOrEmpty(responsePacket.Data.PrivateCode))
                {
                    if (m_PlayerInfo == null)
                        m_PlayerInfo = new PlayerInfo();

                    m_PlayerInfo.PrivateID = responsePacket.Data.PrivateID;
                    // ChangeDevicePlayerID is used once: it becomes the player id and is cleared,
                    // so a later reply does not apply it again.
                    if (!string.IsNullOrEmpty(ChangeDevicePlayerID))
                    {
                        m_PlayerInfo.PlayerID = ChangeDevicePlayerID;
                        ChangeDevicePlayerID = string.Empty;
                    }
                    DevicePrivateCode = responsePacket.Data.PrivateCode;
                }
            }
        }

        public bool GetStaminaAndNextRecoveryTime(out int stamina, out float nextRecoverTime)
        {
            // Needs synced server time and a profile; otherwise it returns false with 0 and 0.
            if (ServerTimeSystem.HasSynced && null != m_PlayerInfo)
            {
                // The cached value is compared, so once the cache reaches the maximum later calls
                // take the else branch and stop projecting until a server update resets the cache.
                if (m_CurrentStamina < m_PlayerInfo.MaxStamina)
                {
                    float elapsedTime = ServerTimeSystem.GetElapsedTime(m_PlayerInfo.StaminaRecoverTime);

                    // A negative elapsed time, i.e. a recovery start after the current server
                    // time, falls through and returns false.
                    if (elapsedTime >= 0.0f)
                    {
                        // Until the recovery cycle is known, no recovery is projected and the next
                        // recovery time is NaN, which PlayerInfoPage skips.
                        if (StaminaRecoveryTime <= 0f)
                        {
                            stamina = m_CurrentStamina;
                            nextRecoverTime = float.NaN;
                            return true;
                        }

                        // Example: base 10, max 50, cycle 300, elapsed 750 gives ratio 2.5, so
                        // stamina 10 + 2 = 12 and the next point in 300 - 150 = 150. The
                        // projection always starts from PlayerInfo.Stamina, not the cache, so
                        // repeated calls do not add twice.
                        double ratio = elapsedTime / StaminaRecoveryTime;

                        nextRecoverTime = StaminaRecoveryTime - (elapsedTime % StaminaRecoveryTime);
                        m_CurrentStamina = m_PlayerInfo.Stamina + (int)Math.Floor(ratio);

                        // Example: base 49 with 900 elapsed projects 52, which is clamped to 50
                        // and reports no time to the next point.
                        if (m_CurrentStamina >= m_PlayerInfo.MaxStamina)
                        {
                            m_CurrentStamina = m_PlayerInfo.MaxStamina;
                            nextRecoverTime = 0f;
                        }

                        stamina = m_CurrentStamina;
                        return true;
                    }
                }
                else
                {
                    stamina = m_CurrentStamina;
                    nextRecoverTime = 0f;
                    return true;
                }
            }

            stamina = 0;
            nextRecoverTime = 0f;
            return false;
        }

        public void ResetData()
        {
            // Only the profile is cleared, so IsValid turns false; m_CurrentStamina, the device
            // code and the reward fields keep their values.
            m_PlayerInfo = null;
        }

        public bool IsValid()
        {
            return null != m_PlayerInfo;
        }

        public void UpdatePlayerInfo(PlayerInfo newInfo)
        {
            m_PlayerInfo = newInfo;
            // newInfo must be non-null, since its Stamina seeds the cache before saving.
            m_CurrentStamina = m_PlayerInfo.Stamina;

            GameDataParser.Instance.SaveToPlayerPrefs();
        }

        public bool SerializePlayerData(out string data)
        {
            try
            {
                // An empty result counts as failure, and any exception is logged and reported as
                // false with an empty string.
                data = JsonConvert.SerializeObject(m_PlayerInfo);
                return !string.IsNullOrEmpty(data);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("PlayerSystem:Serialize Error: {0}", e.ToString()));
            }
            data = string.Empty;
            return false;
        }

        public bool DeserializePlayerData(string data)
        {
            try
            {
                // A parsed profile replaces the current one, but m_CurrentStamina is not updated
                // here.
                m_PlayerInfo = JsonConvert.DeserializeObject<PlayerInfo>(data);
                return null != m_PlayerInfo;
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("PlayerSystem:Deserialize Error: {0}", e.ToString()));
            }
            return false;
        }

        public bool SerializeDeviceData(out string data)
        {
            try
            {
                // The code is written as a JSON string literal, so it must be read back through
                // JsonConvert as DeserializeDeviceData does, not as raw text.
                data = JsonConvert.SerializeObject(DevicePrivateCode);
                return !string.IsNullOrEmpty(data);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("PlayerSystem:Serialize Device Data Error: {0}", e.ToString()));
            }
            data = string.Empty;
            return false;
        }

        public bool DeserializeDeviceData(string data)
        {
            try
            {
                DevicePrivateCode = JsonConvert.DeserializeObject<string>(data);
                // Succeeds only when a non-empty code was read.
                return !string.IsNullOrEmpty(DevicePrivateCode);
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("PlayerSystem:Deserialize Device Data Error: {0}", e.ToString()));
            }
            return false;
        }

        public void ShowRewards()
        {
            if(RewardGold > 0)
            {
                // A count of exactly 1 picks the singular wording, e.g. 1 friend and 3 adventurers
                // pick the friend/adventurers key; the localized text then receives friend count,
                // adventurer count and gold as format arguments 0, 1 and 2.
                bool addFriend = (HelpFriendCount == 1) ? true : false;
                bool addAdvent = (HelpAdvanturerCount == 1) ? true : false;

                string text;
                if (addFriend && addAdvent)
                {
                    text = "id_friend_system_friend_total_reward_ok_content";
                }
                else if (!addFriend && !addAdvent)
                {
                    text = "id_friend_system_friends_adventurers_total_reward_ok_content";
                }
                else if(addFriend && !addAdvent)
                {
                    text = "id_friend_system_friend_adventurers_total_reward_ok_content";
                }
                else if(!addFriend && addAdvent)
                {
                    text = "id_friend_system_friends_adventurer_total_reward_ok_content";
                }
                else
                {
                    text = "id_friend_system_friend_total_reward_ok_content";
                }

                string description = SSLocalization.Instance.GetString(text);
                description = string.Format(description, HelpFriendCount, HelpAdvanturerCount, RewardGold);
                UIUtility.ShowOKPage("id_friend_system_friend_reward_ok_title", description, null,
                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);

                // Gold is zeroed after the popup, so a second call shows nothing until another
                // reward reply arrives.
                RewardGold = 0;
            }
        }

        public bool VerifyPlayerName(string name)
        {
            if(!string.IsNullOrEmpty(name))
            {
                // Rejects names made only of spaces or only of underscores, e.g. "   " or "__"; a
                // mix such as "_ _" passes, as does any name with another character.
                if (name.Length == CountCharacters(name, ' ') || name.Length == CountCharacters(name, '_') )
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        protected int CountCharacters(string text, char character)
        {
            if(string.IsNullOrEmpty(text))
            {
                return 0;
            }
            
            if(text[0] == character)
            {
                // Counts recursively, one character per call through Substring(1), so a text of
                // length n makes n + 1 calls.
                return 1 + CountCharacters(text.Substring(1), character);
            }
            
            return CountCharacters(text.Substring(1), character);
        }
    }
}
