/*
 * Tracks per-act world challenge state on the client: the two offered level IDs, the player's rank
 * and points, the personal reward tier reached and the global rank list. WorldChallengeSystem is a
 * lazily created singleton that registers as a packet processor. Process hands level, rank-list
 * and personal-rank replies to the chapter currently open. OpenWorldChallengeChapter has to run
 * first, and it reuses one WorldChallengeChapter per act ID, so timers and the last received data
 * survive closing and reopening. Each chapter gates its refreshes with five-minute timers based on
 * Time.realtimeSinceStartup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One row of the global rank list, filled from a server reply entry by UpdateRankList.
    /// </summary>
    public class WorldChallengeRankPlayer
    {
        public string Name;
        public uint Rank;
        public uint Point;
        public uint LeaderItemID;
        public uint LeaderLevel;

        /// <summary>
        /// Resolves the leader's unit content, then the icon name of its base content. A
        /// LeaderItemID of 0 yields an empty string without any lookup.
        /// </summary>
        public string Image
        {
            get
            {
                if (LeaderItemID > 0)
                {
                    UnitContent uc = ContentManager.Instance.GetUnitContent((int)LeaderItemID);
                    return ContentManager.Instance.GetUnitIconName(uc.baseContent.id);
                }
                return string.Empty;
            }
        }
    }

    public class WorldChallengeChapter
    {
        /// <summary>
        /// Seconds between allowed refreshes (five minutes), used by both the rank-list timer and
        /// the level timer.
        /// </summary>
        public const float TimeToRefresh = 300.0f;
        /// <summary>
        /// Both timers start at 0, so the first CanUpdate check passes once any time has elapsed.
        /// EditorData holds the personal reward tiers and is only filled when the given act is
        /// LevelSystem's current act. Otherwise it stays null, TotalLevels is 0 and no reward tier
        /// is ever found.
        /// </summary>
        public WorldChallengeChapter(string actID)
        {
            ActID = actID;
            NextUpdateRankListTime = 0.0f;
            NextUpdateLevelTime = 0.0f;

            if (LevelSystem.Instance.ActID == ActID)
            {
                EditorData = LevelSystem.Instance.Act.challenge;
            }
        }

        public string ActID { get; private set; }

        public uint PlayerRank { get; private set; }

        public uint PlayerPoint { get; private set; }

        public uint WorldPoint { get; private set; }

        public int RewardLevel { get; private set; }

        public int TotalLevels
        {
            get
            {
                return EditorData != null ? EditorData.personal.Count : 0;
            }
        }

        public uint[] LevelIDs { get; private set; }
        public int LevelAID
        {
            get
            {
                return (int)(LevelIDs != null && LevelIDs.Length > 0 ? LevelIDs[0] : 0);
            }
        }

        public int LevelBID
        {
            get
            {
                return (int)(LevelIDs != null && LevelIDs.Length > 1 ? LevelIDs[1] : 0);
            }
        }

        public LevelFlowContent.LevelDetail LevelA
        {
            get
            {
                // Searches the levels of LevelSystem's current act. Returns null when no IDs are
                // set, when the ID is 0 or when no level matches.
                if (LevelIDs != null && LevelIDs.Length > 0 && LevelIDs[0] > 0)
                {
                    return LevelSystem.Instance.Act.levels.Find(level => level.id == LevelIDs[0]);
                }
                return null;
            }
        }

        public LevelFlowContent.LevelDetail LevelB
        {
            get
            {
                if (LevelIDs != null && LevelIDs.Length > 1 && LevelIDs[1] > 0)
                {
                    return LevelSystem.Instance.Act.levels.Find(level => level.id == LevelIDs[1]);
                }
                return null;
            }
        }

        public bool CanUpdateLevel
        {
            get
            {
                // A read-only check: unlike CanUpdateRankList it does not move the timer, which
                // only advances through SetLevelTimer.
                return NextUpdateLevelTime < Time.realtimeSinceStartup;
            }
        }

        public bool CanUpdateRankList
        {
            get
            {
                // Reading this property has a side effect. A true result also pushes the next
                // allowed time 300 seconds ahead, so a second read within that window returns
                // false.
                bool canUpdate = NextUpdateRankListTime < Time.realtimeSinceStartup;
                if (canUpdate) NextUpdateRankListTime = Time.realtimeSinceStartup + TimeToRefresh;
                return canUpdate;
            }
        }

        public float NextUpdateRankListTime { get; private set; }
        public float NextUpdateLevelTime { get; private set; }



        public LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem CurrentPersonalReward { get; private set; }
        public LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem NextPersonalReward { get; private set; }

        /// <summary>
        /// Points between the current tier and the next one, for example 200 - 100 = 100. With no
        /// tier reached it is the first tier's full value. With the top tier reached there is no
        /// next tier, so it is 0.
        /// </summary>
        public int CurrentRewardLevelRange
        {
            get
            {
                if (CurrentPersonalReward == null && NextPersonalReward != null)
                {
                    return NextPersonalReward.value;
                }
                return NextPersonalReward != null && CurrentPersonalReward != null ? 
                   NextPersonalReward.value - CurrentPersonalReward.value : 0;
            }
        }

        public int NextRewardPoint { get; private set; }
        public WorldChallengeRankPlayer[] RankList { get; private set; }
        public LevelFlowContent.LevelAct.ChallengeData EditorData { get; private set; }

        public void SetLevelTimer()
        {
            NextUpdateLevelTime = Time.realtimeSinceStartup + TimeToRefresh;
        }

        /// <summary>
        /// Zeroing a timer makes its next check pass right away, forcing a refresh.
        /// </summary>
        public void ResetLevelTimer()
        {
            NextUpdateLevelTime = 0.0f;
        }

        public void ResetRankListTimer()
        {
            NextUpdateRankListTime = 0.0f;
        }

        /// <summary>
        /// Both IDs must be positive. If either is 0 the array is cleared, so LevelA and LevelB
        /// return null and LevelAID and LevelBID return 0.
        /// </summary>
        public void UpdateLevels(ReplyWorldChallengeLevelSchema data)
        {
            if (data.Level1ID > 0 && data.Level2ID > 0)
            {
                LevelIDs = new uint[2];
                LevelIDs[0] = data.Level1ID;
                LevelIDs[1] = data.Level2ID;
            }
            else
            {
                LevelIDs = null;
            }
        }

        public void UpdatePersonalRank(ReplyWorldChallengePersonalRankSchema data)
        {
            PlayerRank = data.PlayerRank;
            PlayerPoint = data.PlayerPoint;
            WorldPoint = data.WorldPoint;
            RewardLevel = 0;
            NextRewardPoint = 0;
            int playerPoint = (int)PlayerPoint;
            CurrentPersonalReward = null;
            NextPersonalReward = null;
            // The tier scan walks from the last entry toward index 0, treating the last entry as
            // the lowest tier, and stops at the first tier the points do not reach. Example with
            // values [300, 200, 100] and 150 points: index 2 is reached (Current = 100,
            // RewardLevel = 1), index 1 is not, so NextRewardPoint = 200 - 150 = 50.
            if (EditorData != null)
            {
                for (int i = EditorData.personal.Count - 1; i > -1; --i)
                {
                    LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem item = EditorData.personal[i];
                    if (playerPoint >= item.value)
                    {
                        CurrentPersonalReward = item;
                        RewardLevel++;
                    }
                    else if (playerPoint < item.value)
                    {
                        NextRewardPoint = item.value - playerPoint;
                        break;
                    }
                }

                // Finds the current tier by reference and takes the entry before it as the next
                // tier, so in the example the tier at index 2 gives Next = 200. When the current
                // tier is at index 0, all tiers are reached and Next stays null. With no tier
                // reached, the last entry becomes the next tier.
                if (CurrentPersonalReward != null)
                {
                    for (int i = EditorData.personal.Count - 1; i > -1; --i)
                    {
                        if (CurrentPersonalReward == EditorData.personal[i] && (i - 1) > -1)
                        {
                            NextPersonalReward = EditorData.personal[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    if (EditorData.personal.Count > 0)
                    {
                        NextPersonalReward = EditorData.personal[EditorData.personal.Count - 1];
                    }
                }
            }

        }

        /// <summary>
        /// Adds locally earned points and reruns the same tier calculation as UpdatePersonalRank.
        /// Rank and world points keep their last received values.
        /// </summary>
        public void UpdatePoint(int addPoint)
        {
            PlayerPoint += (UInt32)addPoint;
            RewardLevel = 0;
            NextRewardPoint = 0;
            int playerPoint = (int)PlayerPoint;
            CurrentPersonalReward = null;
            NextPersonalReward = null;
            if (EditorData != null)
            {
                for (int i = EditorData.personal.Count - 1; i > -1; --i)
                {
                    LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem item = EditorData.personal[i];
                    if (playerPoint >= item.value)
                    {
                        CurrentPersonalReward = item;
                        RewardLevel++;
                    }
                    else if (playerPoint < item.value)
                    {
                        NextRewardPoint = item.value - playerPoint;
                        break;
                    }
                }

                if (CurrentPersonalReward != null)
                {
                    for (int i = EditorData.personal.Count - 1; i > -1; --i)
                    {
                        if (CurrentPersonalReward == EditorData.personal[i] && (i - 1) > -1)
                        {
                            NextPersonalReward = EditorData.personal[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    if (EditorData.personal.Count > 0)
                    {
                        NextPersonalReward = EditorData.personal[EditorData.personal.Count - 1];
                    }
                }
            }
        }

        public void UpdateRankList(ReplyWorldChallengeTotalRankSchema data)
        {
            // Replaces the previous list with a new array copied field by field from the reply, in
            // reply order.
            RankList = new WorldChallengeRankPlayer[data.RankList.Count];
            for (int i = 0; i < data.RankList.Count; ++i)
            {
                RankList[i] = new WorldChallengeRankPlayer();
                RankList[i].Rank = data.RankList[i].Rank;
                RankList[i].Point = data.RankList[i].Point;
                RankList[i].Name = data.RankList[i].Name;
                RankList[i].LeaderLevel = data.RankList[i].LeaderLevel;
                RankList[i].LeaderItemID = data.RankList[i].LeaderItemID;
            }
        }
    }

    public class WorldChallengeSystem : MonoBehaviour, IPacketProcessable
    {
        private static WorldChallengeSystem m_Instance = null;
        private Dictionary<string, WorldChallengeChapter> m_WChallengeChapters = new Dictionary<string, WorldChallengeChapter>();

        /// <summary>
        /// First access creates a persistent GameObject, adds this component, lists it with
        /// ManagerList and registers it for packets. Replies therefore reach Process only after
        /// Instance has been read once.
        /// </summary>
        public static WorldChallengeSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject newObj = new GameObject("WorldChallengeSystem");
                    m_Instance = newObj.AddComponent<WorldChallengeSystem>();
                    ManagerList.Instance.AddInToList(newObj);
                    DontDestroyOnLoad(newObj);
                    PacketActionManager.Instance.Register(m_Instance);
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Static, so the last stored personal rank reply stays readable after the chapter is
        /// closed.
        /// </summary>
        public static ReplyWorldChallengePersonalRankSchema WorldChallengePersonalRank { get; private set; }

        public int Priority
        {
            get { return PacketActionManager.Process_Priority_DEFAULT; }
        }

        public string CurrentActID { get; private set; }
        public WorldChallengeChapter CurrentAct { get; private set; }

        public void Initialize()
        {

        }

        /// <summary>
        /// Each reply type is checked on its own, so one group can update the levels, rank list and
        /// personal rank together. Replies that arrive while no chapter is open are dropped, and a
        /// personal rank reply is then not stored either.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyWorldChallengeLevel>() && CurrentAct != null)
                {
                    CurrentAct.UpdateLevels(group.ReplyPacket<ReplyWorldChallengeLevel>().Data);
                }

                if (group.Contains<ReplyWorldChallengeRank>() && CurrentAct != null)
                {
                    CurrentAct.UpdateRankList(group.ReplyPacket<ReplyWorldChallengeRank>().Data);
                }

                if (group.Contains<ReplyWorldChallengePersonalRank>() && CurrentAct != null)
                {
                    WorldChallengePersonalRank = group.ReplyPacket<ReplyWorldChallengePersonalRank>().Data;
                    CurrentAct.UpdatePersonalRank(WorldChallengePersonalRank);
                }
            }
        }

        /// <summary>
        /// The chapter key comes from LevelSystem.Instance.ActID, which also ensures a newly
        /// created chapter gets its EditorData. A chapter already in the cache is reused with its
        /// timers and data.
        /// </summary>
        public void OpenWorldChallengeChapter(string ActID)
        {
            CurrentActID = LevelSystem.Instance.ActID;
            if (m_WChallengeChapters.ContainsKey(CurrentActID))
            {
                CurrentAct = m_WChallengeChapters[CurrentActID];
            }
            else
            {
                CurrentAct = new WorldChallengeChapter(CurrentActID);
                m_WChallengeChapters.Add(CurrentAct.ActID, CurrentAct);
            }
        }

        /// <summary>
        /// Only clears the current selection. The cached chapter stays in the dictionary for reuse.
        /// </summary>
        public void CloseWorldChallengeChapter()
        {
            CurrentActID = null;
            CurrentAct = null;
        }
    }
}
