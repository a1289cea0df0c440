/*
 * Sends game telemetry through two back ends. Most events are built as SeedMetricsEvent and sent
 * through its Send, while the login and purchase events go to the AWS Mobile Analytics client,
 * which is created lazily with Cognito credentials on first use. Every Send method is static and
 * returns at once when IsEnabled is false, and every SeedMetricsEvent gets the player's id and
 * level through AddEssentialInfo. The Instance getter only places the component on a persistent
 * GameObject so that, after Start has run, focus changes pause and resume the AWS session; the
 * Send methods work without it.
 */
using UnityEngine;
using System;
using Amazon;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Amazon.CognitoIdentity;

namespace GalriVo.Inverse
{
    public class AnalyticsManager : MonoBehaviour
    {
        public static string PlayerRankKey
        {
            get { return "PlayerRank"; }
        }

        /// <summary>
        /// Reports the player's Level, or 0 before PlayerInfo exists, so early events carry rank 0.
        /// </summary>
        public static int PlayerRank 
        {
            get
            {
                if (null != PlayerSystem.Instance.PlayerInfo)
                {
                    return PlayerSystem.Instance.PlayerInfo.Level;
                }
                else
                {
                    return 0;    
                }
            }
        }

        public static string PlayerIDKey
        {
            get { return "PlayerID"; }
        }

        /// <summary>
        /// Empty before PlayerInfo exists, so events sent before the player data is loaded carry no
        /// player id.
        /// </summary>
        public static string PlayerID 
        { 
            get
            {
                if (null != PlayerSystem.Instance.PlayerInfo)
                {
                    return PlayerSystem.Instance.PlayerInfo.PlayerID;
                }
                else
                {
                    return string.Empty;
                }
            }       
        }

        /// <summary>
        /// Global switch read at the top of every Send method; while it is false, events are
        /// dropped, not queued.
        /// </summary>
        public static bool IsEnabled = true;

        private static AnalyticsManager m_Instance;
        /// <summary>
        /// Unlike AdsManager it calls no setup here; Initialize below only returns true.
        /// </summary>
        public static AnalyticsManager Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    GameObject go = new GameObject("AnalyticsManager");

                    m_Instance = go.AddComponent<AnalyticsManager>() as AnalyticsManager;

                    ManagerList.Instance.AddInToList(go);

                    DontDestroyOnLoad(go);
                }

                return m_Instance;
            }
        }


        private static MobileAnalyticsManager m_MobileAnalyticsManager;
        /// <summary>
        /// Built on first use by an AWS RecordEvent overload or by a focus change after Start; the
        /// credentials and the analytics client both use the US East 1 region.
        /// </summary>
        private static MobileAnalyticsManager m_AWSMobileAnalyticsManager
        {
            get
            {
                if (null == m_MobileAnalyticsManager)
                {
                    CognitoAWSCredentials credentials = new CognitoAWSCredentials(
                        "YOUR_IDENTITY_POOL_ID", // Identity Pool ID
                        RegionEndpoint.USEast1 // Region
                    );

                    m_MobileAnalyticsManager = MobileAnalyticsManager.GetOrCreateInstance(
                        credentials, 
                        RegionEndpoint.USEast1, // Region
                        "YOUR_MOBILE_ANALYTICS_APP_ID" // Mobile analytics app id
                    );
                }
                
                return m_MobileAnalyticsManager; 
            }
        }

        public bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Pauses the AWS session when the app loses focus and resumes it when focus returns.
        /// Reading m_AWSMobileAnalyticsManager creates the client, so the first focus change after
        /// Start sets it up even if no AWS event was sent.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (m_IsStarted)
            {
                if (true == focus)
                {
                    if (null != m_AWSMobileAnalyticsManager)
                    {
                        m_AWSMobileAnalyticsManager.ResumeSession();
                    }
                }
                else
                {
                    if (null != m_AWSMobileAnalyticsManager)
                    {
                        m_AWSMobileAnalyticsManager.PauseSession();
                    }
                }
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances and stays true once Start has run; before that,
        /// focus changes are ignored.
        /// </summary>
        private static bool m_IsStarted = false;
        void Start()
        {
            m_IsStarted = true;
        }

        public static void SendLoginEvent()
        {
            if (false == IsEnabled)
                return;

            // Login goes straight to the AWS client as a CustomEvent, with the player id as an
            // attribute and the level as a metric, not through AddEssentialInfo.
            var evt = new CustomEvent("Login");
            evt.AddAttribute(PlayerIDKey, PlayerID);
            evt.AddMetric(PlayerRankKey, PlayerRank);
            RecordEvent(evt);
        }

        public static void SendLevelExitEvent(bool hasCompleted)
        {
            if (false == IsEnabled)
                return;

            // Needs the current level, the hero team and its team info, the act and the level
            // content; if any of them is missing, no LevelExit event is sent.
            if (null != LevelSystem.Instance.CurrentLevel && null != HeroTeamComponent.Current && null != HeroTeamComponent.Current.TeamInfoObject 
                && null != LevelSystem.Instance.Act && null != LevelSystem.Instance.Level)
            {
                var seedMetricsEvent = new SeedMetricsEvent("LevelExit");
                if (seedMetricsEvent != null)
                {
                    AddEssentialInfo(seedMetricsEvent);
                    seedMetricsEvent.AddAttribute("Name", GetCurrentLevelName());
                    seedMetricsEvent.AddMetric("HasCompleted", hasCompleted);
                    seedMetricsEvent.AddMetric("Stamina", LevelSystem.Instance.Level.stamina);
                    // Act type 0 is reported as "Normal" and any other value as "WorldChallenge".
                    seedMetricsEvent.AddMetric("LevelType", LevelSystem.Instance.Act.type == 0 ? "Normal" : "WorldChallenge");
                    seedMetricsEvent.AddMetric("HasBeginStory", LevelSystem.Instance.HasBeginStory);
                    seedMetricsEvent.AddMetric("HasEndStory", LevelSystem.Instance.HasEndStory);
                    seedMetricsEvent.AddMetric("HP", HeroTeamComponent.Current.CurrentHP);
                    seedMetricsEvent.AddMetric("Total Damage", LevelSystem.Instance.TotalDamageAmount);
                    seedMetricsEvent.AddMetric("Total Healing", LevelSystem.Instance.TotalHealingAmount);
                    seedMetricsEvent.AddMetric("Total Damage Taken", LevelSystem.Instance.TotalDamageTakenAmount);
                    seedMetricsEvent.AddMetric("Total Skill Matches", LevelSystem.Instance.SkillMatchCount);
                    seedMetricsEvent.AddMetric("Total Leader Skill Used", LevelSystem.Instance.LeaderSkillCount);
                    seedMetricsEvent.AddMetric("Team Cost", HeroTeamComponent.Current.TeamInfoObject.TotalCost);
                    seedMetricsEvent.AddMetric("Team HP", HeroTeamComponent.Current.TotalHP);
                    seedMetricsEvent.AddMetric("Continue", LevelSystem.Instance.ContinueCount);
                    seedMetricsEvent.AddMetric("GainedWorldChallengePoint", LevelSystem.Instance.Level.point);
                    seedMetricsEvent.AddMetric("PlayTime", LevelSystem.Instance.PlayTime);
                    seedMetricsEvent.AddMetric("IsDynamicDifficultyLevel", LevelSystem.Instance.IsDynamicDifficultyLevel);
                    seedMetricsEvent.AddMetric("StartDifficulty", LevelSystem.Instance.StartDifficulty);
                    seedMetricsEvent.AddMetric("EndDifficulty", LevelSystem.Instance.Difficulty);

                    // Adds per-slot metrics named from helper status and a two-digit slot index: a
                    // helper in slot 2 gives "FriendUnit 02 id" and "FriendUnit 02 level", plus
                    // "FriendUnit 02 equipment" only when equipment content is present. Empty
                    // slots are skipped without shifting the numbering.
                    var team = TeamSystem.Instance.GetActiveTeam();
                    if (null != team && team.MemberCount > 0)
                    {
                        for (int t = 0; t < team.MemberCount; ++t)
                        {
                            var memberInfo = team.GetMemberInfoBySlotIndex(t);
                            if (null != memberInfo && null != memberInfo.Info)
                            {
                                var unitNamePrefix = memberInfo.IsHelper ? "FriendUnit" : "TeamUnit";
                                seedMetricsEvent.AddMetric(string.Format("{0} {1:00} id", unitNamePrefix, t), memberInfo.Info.UnitContent.baseContent.id);
                                seedMetricsEvent.AddMetric(string.Format("{0} {1:00} level", unitNamePrefix, t), memberInfo.Info.Level);

                                if (null != memberInfo.Info.EquipmentInfoObject && null != memberInfo.Info.EquipmentInfoObject.UnitContent)
                                {
                                    seedMetricsEvent.AddMetric(string.Format("{0} {1:00} equipment", unitNamePrefix, t), memberInfo.Info.EquipmentInfoObject.UnitContent.baseContent.id);
                                }
                            }
                        }
                    }

                    RecordEvent(seedMetricsEvent);
                }
            }
        }

        /// <summary>
        /// Sends a separate UsedCharacter event for each filled slot of the active team, so a team
        /// of four heroes gives four events, each with the hero's content id and level.
        /// </summary>
        public static void SendUsedCharacterEvent()
        {
            if (false == IsEnabled)
                return;

            var team = TeamSystem.Instance.GetActiveTeam();
            if (null != team && team.MemberCount > 0)
            {
                for (int t = 0; t < team.MemberCount; ++t)
                {
                    var heroInfo = team.GetHeroBySlotIndex(t);
                    if (null != heroInfo)
                    {
                        var seedMetricsEvent = new SeedMetricsEvent("UsedCharacter");
                        if (seedMetricsEvent != null)
                        {
                            AddEssentialInfo(seedMetricsEvent);
                            seedMetricsEvent.AddAttribute("ID", heroInfo.UnitContent.baseContent.id);
                            seedMetricsEvent.AddMetric("Level", heroInfo.Level);

                            RecordEvent(seedMetricsEvent);
                        }
                    }
                }
            }
        }

        public static void SendActCompleteEvent()
        {
            if (false == IsEnabled)
                return;

            var levelAct = LevelSystem.Instance.Act;
            if (null != levelAct)
            {
                var seedMetricsEvent = new SeedMetricsEvent("ActComplete");
                if (seedMetricsEvent != null)
                {
                    seedMetricsEvent.AddAttribute("Name", levelAct.name);
                    AddEssentialInfo(seedMetricsEvent);

                    RecordEvent(seedMetricsEvent);
                }
            }
        }

        public static void SendInvitationEvent(FriendSystem.FriendOperationType type)
        {
            if (false == IsEnabled)
                return;


            // Both invite types map to "DidInvite"; an operation type not listed keeps index -1
            // and sends nothing.
            var status = new string[] { "DidInvite", "DidReject", "DidAccept" };
            int selectedStatusIndex = -1;

            switch (type)
            {
                case FriendSystem.FriendOperationType.FRIEND_INVITE:
                case FriendSystem.FriendOperationType.FRIEND_INVITE_AFTER_BATTLE:
                    selectedStatusIndex = 0;
                    break;
                case FriendSystem.FriendOperationType.FRIEND_REJECT:
                    selectedStatusIndex = 1;
                    break;
                case FriendSystem.FriendOperationType.FRIEND_ACCEPT:
                    selectedStatusIndex = 2;
                    break;
            }
            
            if (selectedStatusIndex >= 0 && selectedStatusIndex < status.Length)
            {
                var seedMetricsEvent = new SeedMetricsEvent("Invitation");
                
                seedMetricsEvent.AddAttribute("Statue", status[selectedStatusIndex]);
                AddEssentialInfo(seedMetricsEvent);
                
                RecordEvent(seedMetricsEvent);
            }           
        }

        public static void SendHelperEvent(FriendInfo friend)
        {
            if (false == IsEnabled)
                return;

            if (null != friend)
            {
                var seedMetricsEvent = new SeedMetricsEvent("Helper");
                
                AddEssentialInfo(seedMetricsEvent);
                // "UseFriend" for an existing friend and "NewHelper" otherwise; the ID metric is 0
                // when the helper has no leader hero.
                seedMetricsEvent.AddAttribute("Type", friend.IsFriend ? "UseFriend" : "NewHelper");
                seedMetricsEvent.AddMetric("ID", (friend.LeaderHeroInfo == null) ? 0 : friend.LeaderHeroInfo.UnitContent.baseContent.id);

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendSkillUpgradeEvent(HeroInfo heroInfo, int abilityIndex)
        {
            if (false == IsEnabled)
                return;

            // A null hero or an index outside AbilityList sends nothing, and so does a null
            // ability at a valid index.
            if (null != heroInfo && abilityIndex >= 0 && abilityIndex < heroInfo.AbilityList.Count)
            {
                var ability = heroInfo.AbilityList[abilityIndex];

                if (null != ability)
                {
                    var seedMetricsEvent = new SeedMetricsEvent("SkillUpgrade");

                    AddEssentialInfo(seedMetricsEvent);
                    seedMetricsEvent.AddAttribute("Name", ability.DefaultName);

                    RecordEvent(seedMetricsEvent);
                }
            }
        }

        public static void SendLevelUpEvent(int from, int to)
        {
            if (false == IsEnabled)
                return;

            // Equal levels send nothing; a rise from 3 to 5 records FromLevel 3, ToLevel 5 and
            // Diff 2.
            if (from != to)
            {
                var seedMetricsEvent = new SeedMetricsEvent("LevelUp");

                AddEssentialInfo(seedMetricsEvent);
                seedMetricsEvent.AddAttribute("FromLevel", from);
                seedMetricsEvent.AddMetric("ToLevel", to);
                seedMetricsEvent.AddMetric("Diff", to - from);

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendChangeSettingsEvent()
        {
            if (false == IsEnabled)
                return;

            var seedMetricsEvent = new SeedMetricsEvent("ChangeSettings");
            
            if (seedMetricsEvent != null)
            {
                AddEssentialInfo(seedMetricsEvent);
                // The Type attribute is always "Device", whatever setting was changed.
                seedMetricsEvent.AddAttribute("Type", "Device");

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendDidChangeDeviceEvent()
        {
            if (false == IsEnabled)
                return;

            var seedMetricsEvent = new SeedMetricsEvent("ChangeDevice");

            if (seedMetricsEvent != null)
            {
                AddEssentialInfo(seedMetricsEvent);
                seedMetricsEvent.AddAttribute("DidChange", true);

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendMonetizationEvent(string productId, double price, string formattedPrice, string currency, string orderId)
        {
            if (false == IsEnabled)
                return;

            // Quantity is fixed at 1 and the store name is fixed, so each call records one unit of
            // one product; it goes to the AWS client without player id or level.
            var monetizationEvent = new MonetizationEvent()
                {
                    Quantity = 1,
                    ItemPrice = price,
                    ProductId = productId,
                    ItemPriceFormatted = formattedPrice,
                    Store = "Google Play",
                    TransactionId = orderId,
                    Currency = currency
                };
            
            RecordEvent(monetizationEvent);
        }

        public static void SendTutorialSelectionEvent(string message, string status)
        {
            if (false == IsEnabled)
                return;

            // Both message and status must be non-empty, or nothing is sent.
            if (false == string.IsNullOrEmpty(message) && false == string.IsNullOrEmpty(status))
            {
                var seedMetricsEvent = new SeedMetricsEvent("TutorialSelection");
                if (seedMetricsEvent != null)
                {
                    AddEssentialInfo(seedMetricsEvent);
                    seedMetricsEvent.AddAttribute("Type", message);
                    seedMetricsEvent.AddMetric("Status", status);

                    RecordEvent(seedMetricsEvent);
                }
            }
        }

        public static void SendSkipStoryEvent()
        {
            if (false == IsEnabled)
                return;

            var seedMetricsEvent = new SeedMetricsEvent("SkipStory");

            if (seedMetricsEvent != null)
            {
                AddEssentialInfo(seedMetricsEvent);
                seedMetricsEvent.AddAttribute("DidSkip", true);

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendShowAdvertisementEvent(string placement)
        {
            if (false == IsEnabled)
                return;

            var seedMetricsEvent = new SeedMetricsEvent("ShowAdvertisement");

            if (seedMetricsEvent != null)
            {
                AddEssentialInfo(seedMetricsEvent);
                seedMetricsEvent.AddAttribute("Name", placement);

                RecordEvent(seedMetricsEvent);
            }
        }

        public static void SendReadMailEvent(MailInfo info)
        {
            if (false == IsEnabled)
                return;

            if (null != info)
            {
                var seedMetricsEvent = new SeedMetricsEvent("ReadMail");
                if (seedMetricsEvent != null)
                {
                    AddEssentialInfo(seedMetricsEvent);                
                    // Only the mail's GroupID is recorded, not which mail in the group was read.
                    seedMetricsEvent.AddAttribute("GroupID", info.GroupID);
                    
                    RecordEvent(seedMetricsEvent);
                }
            }        
        }

        /// <summary>
        /// Prefers the name from level content looked up by the current level's ID, falls back to
        /// the level's own Name when no content is found, and gives "Unknown" when there is no
        /// current level.
        /// </summary>
        private static string GetCurrentLevelName()
        {
            if (null != LevelSystem.Instance.CurrentLevel)
            {
                var levelContent = ContentManager.Instance.GetLevelContent((int)LevelSystem.Instance.CurrentLevel.ID);
                if (null != levelContent)
                {
                    return levelContent.baseContent.name;
                }
                else
                {
                    return LevelSystem.Instance.CurrentLevel.Name;
                }
            }
            else
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// The MonetizationEvent and CustomEvent overloads pass the event to the AWS client,
        /// creating it on first use; the SeedMetricsEvent overload sends through the event's own
        /// Send instead.
        /// </summary>
        private static void RecordEvent(MonetizationEvent monetizationEvent)
        {           
            if (null != monetizationEvent)
            {
                m_AWSMobileAnalyticsManager.RecordEvent(monetizationEvent);            
            }
        }

        private static void RecordEvent(CustomEvent customEvent)
        {
            if (null != customEvent)
            {
                m_AWSMobileAnalyticsManager.RecordEvent(customEvent);
            }
        }

        private static void RecordEvent(SeedMetricsEvent seedMetricsEvent)
        {
            if (null != seedMetricsEvent)
            {
                seedMetricsEvent.Send();
            }
        }

        /// <summary>
        /// Adds the player id and level as metrics, so they are empty or 0 if the player is not
        /// loaded yet.
        /// </summary>
        protected static void AddEssentialInfo(SeedMetricsEvent seedMetricsEvent)
        {
            if (null != seedMetricsEvent)
            {
                seedMetricsEvent.AddMetric(PlayerIDKey, PlayerID);
                seedMetricsEvent.AddMetric(PlayerRankKey, PlayerRank);
            }
        }
    }
}
