/*
 * Keeps the player's list of teams, rebuilds it from a team packet once the bag is ready, and
 * sends it to the server when edits pass verification. The singleton is created on first access,
 * which also registers it for packet processing and loads the friend-skill cache from PlayerPrefs.
 * A friend's hero is lent to every team as a helper. Each team's chosen helper ability is
 * remembered per friend in that cache and reapplied when the same friend is chosen again.
 * SyncTeams strips helpers before verifying, so they are not part of what is compared.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalriVo.Inverse
{
	public class TeamSystem : MonoBehaviour, IPacketProcessable
	{
        /// <summary>
        /// One cache entry: the friend's player ID, a hero item ID and one ability index per team,
        /// stored as colon-separated text.
        /// </summary>
        public class FriendSelectSkill
        {
            public string PlayerID = null;
            public string ItemID = null;
            public List<int> SelectIndex = new List<int>();
            public FriendSelectSkill()
            { }

            /// <summary>
            /// Parses the form written by ToString. Piece 0 is PlayerID, piece 1 is ItemID, and the
            /// rest are ability indexes. Pieces that fail to parse, including the empty ones
            /// between doubled colons, are dropped.
            /// </summary>
            public FriendSelectSkill(string data)
            {
                string[] seperateResults = data.Split(':');
                for (int i = 0; i < seperateResults.Length; ++i)
                {
                    if (i == 0)
                    {
                        PlayerID = seperateResults[i];
                    }
                    else if (i == 1)
                    {
                        ItemID = seperateResults[1];
                    }
                    else
                    {
                        int value = 0;
                        if (int.TryParse(seperateResults[i], out value))
                        {
                            SelectIndex.Add(value);
                        }
                    }
                }
            }
            /// <summary>
            /// Every index except the last gets a colon on both sides, so indexes [1, 2] become
            /// p:i:1::2. The parser skips the empty piece and reads back [1, 2].
            /// </summary>
            public override string ToString()
            {
                string result = string.Format("{0}:{1}", PlayerID, ItemID);
                for (int i = 0; i < SelectIndex.Count; ++i)
                {
                    if (i == SelectIndex.Count - 1)
                    {
                        result += string.Format(":{0}", SelectIndex[i]);
                    }
                    else
                    {
                        result += string.Format(":{0}:", SelectIndex[i]);
                    }
                }
                return result;
            }
        }
		    #region Singleton
		private TeamSystem() {}

		private static TeamSystem m_Instance = null;
		/// <summary>
		/// On first access it creates a new GameObject without searching the scene, keeps it across
		/// scene loads, registers it for packets and loads the skill cache.
		/// </summary>
		public static TeamSystem Instance
		{
			get
			{
				if (null == m_Instance)
				{
					GameObject gameObject = new GameObject("TeamSystem");
					m_Instance = gameObject.AddComponent<TeamSystem>();
					ManagerList.Instance.AddInToList(gameObject);
                    DontDestroyOnLoad(gameObject);
					PacketActionManager.Instance.Register(m_Instance);
                    m_Instance.LoadCachedFriendSkill();

				}
				return m_Instance;
			}
		}
		#endregion
        /// <summary>
        /// ActiveTeamIndex indexes into this list.
        /// </summary>
        public List<TeamInfo> TeamList = new List<TeamInfo>();
        public int ActiveTeamIndex = 0;
        /// <summary>
        /// Pending choice of active team; -1 means no pending change. SyncTeams treats a differing
        /// value as an edit.
        /// </summary>
        public int TempActiveTeamIndex = -1;

        public FriendInfo CurrentHelper { get; private set; }
        List<FriendSelectSkill> m_CacheFriendSkillIndex = new List<FriendSelectSkill>();
        /// <summary>
        /// PlayerPrefs key holding the comma-joined cache entries.
        /// </summary>
        readonly string FRIEND_CACHE_SKILL_INDEX = "FRIEND_CACHE_SKILL_INDEX";
        public int TeamCount
        {
            get
            {
                return TeamList.Count;
            }
        }

        /// <summary>
        /// False while WaitForBagReady is waiting for the bag.
        /// </summary>
        public bool IsTeamSystemReady = false;
        public int Priority
        {
            get
            {
                return PacketActionManager.Process_Priority_DEFAULT;
            }
        }
        
        public bool Initialize()
        {
            return true;
        }
        
        /// <summary>
        /// Only TeamInfoPacket is handled. Rebuilding is deferred to a coroutine because GUID
        /// lookups go through the bag.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            if (group.Contains<TeamInfoPacket>())
            {
                var data = group.ReplyPacket<TeamInfoPacket>().Data;
                StartCoroutine(WaitForBagReady(data));
            }
        }
        /// <summary>
        /// Polls once per frame until the bag is ready, then replaces all teams. Each member is
        /// placed by GUID with its saved ability index, which AssignHero clamps. A null schema
        /// leaves the existing teams in place but still marks the system ready.
        /// </summary>
        private IEnumerator WaitForBagReady(ReplyTeamSchema data)
        {
            IsTeamSystemReady = false;
            while (false == BagSystem.Instance.IsReady)
            {
                yield return null;
            }
            if (null != data)
            {
                TeamList.Clear();
                ActiveTeamIndex = data.MainTeam;

                foreach (TeamSchema team in data.TeamList)
                {
                    TeamInfo teamInfo = new TeamInfo();
                    for (int i = 0; i < team.MemberList.Count; ++i)
                    {
                        teamInfo.AssignHeroByGUID(i, team.MemberList[i].GUID, team.MemberList[i].UsedAbilityIndex);
                    }
                    TeamList.Add(teamInfo);
                }
            }
            IsTeamSystemReady = true;
        }

		#region Teams interface
        /// <summary>
        /// Verifies each team in order and ORs the edit flags. The first failure is rethrown with
        /// its team index set.
        /// </summary>
        public bool VerifyEditedTeams()
        {
            bool dataIsEdited = false;
            for (int i = 0; i < TeamList.Count; ++i)
            {
                try
                {
                    dataIsEdited |= TeamList[i].VerifyTeamDataIsEdited(false);
                }
                catch (TeamInfo.VerifyTeamDataException ex)
                {
                    ex.TeamIndex = i;
                    throw ex;
                }
            }

            return dataIsEdited;
        } 

        /// <summary>
        /// Writes the cache, then removes helpers so verification sees only the player's own
        /// heroes. ClearHelper records their slots for AssignHelper to restore. Verification can
        /// throw. Returns null when nothing changed or the connection could not be created. On
        /// success, the snapshots and the pending active index are cleared.
        /// </summary>
        public ServerConnection SyncTeams()
        {
            SaveCachedFriendSkill();
            ClearHelperFromTeams();
            bool needToSyncToServer = VerifyEditedTeams();
            if (TempActiveTeamIndex > -1)
            {
                needToSyncToServer |= (ActiveTeamIndex != TempActiveTeamIndex);
            }
            ServerConnection connection = null;
            if (needToSyncToServer)
            {
                connection = ServerConnection.CreateServerConnectionUI(new RequestSyncTeam(), null);
                if (null != connection)
                {
                    connection.ConnectionSucceededHandler += new ServerConnection.ConnectionSucceededDelegate(this.OnConnectionSucceeded);
                    connection.ConnectionFailedHandler += new ServerConnection.ConnectionFailedDelegate(this.OnConnectionFailed);
                    connection.ConnectionTimeOutHandler += new ServerConnection.ConnectionTimeOutDelegate(this.OnConnectionTimeOut);
                }
                else
                {
                    Debug.LogError("RequestSyncTeam error");
                }
            }
            return connection;
        }
        public void ClearTempTeam()
        {
            foreach(TeamInfo team in TeamList)
            {
                team.TempTeam = null;
            }
        }
        /// <summary>
        /// Clears every TempTeam, so verification reports no edits until a new snapshot is set.
        /// </summary>
        private void OnConnectionSucceeded(ServerRepliedPacketGroup packetGroup)
        {
            ClearTempTeam();

            TempActiveTeamIndex = -1;
        }

        private void OnConnectionFailed(int erroID, string erroMessage)
        {
        }

        private void OnConnectionTimeOut()
        {
        }

        /// <summary>
        /// True if any team holds the GUID; AssignHero relies on this to keep IsInTeam set.
        /// </summary>
        public bool ContainsMember(ulong GUID)
        {
            if (null != TeamList)
            {
                foreach (TeamInfo team in TeamList)
                {
                    if (team.ContainsMember(GUID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		public TeamInfo GetActiveTeam()
		{
			return GetTeamByIndex(ActiveTeamIndex);
		}

		/// <summary>
		/// Returns null when the index is at or beyond the team count.
		/// </summary>
		public TeamInfo GetTeamByIndex(int index)
		{
			if (TeamList.Count > index)
			{
				return TeamList[index];
			}
			return null;
		}
		#endregion Teams interface
        /// <summary>
        /// Ignores null and the helper already in use. Otherwise it removes the old helper and
        /// places the new one in every team. When the cached item ID equals the friend's leader
        /// ItemID, it reapplies the cached ability per team. E.g. a cache entry p:12:2::0 and a
        /// leader with ItemID 12 give team 0 ability 2 and team 1 ability 0, and leave team 2 as
        /// AssignHelper set it.
        /// </summary>
        public void AssignHelperToTeams(FriendInfo friend)
        {
            if (null != friend)
            {
                if (CurrentHelper != friend)
                {
                    ClearHelperFromTeams();
                    CurrentHelper = friend;
                    var cache = LoadCacheFriendSelectSkill(friend.PlayerID);
                    uint cacheItemID = 0;
                    if (null != cache)
                    {
                        uint.TryParse(cache.ItemID, out cacheItemID);
                    }
                    for (int i = 0; i < TeamList.Count; ++i)
                    {
                        var team = TeamList[i];
                        if (null != team)
                        {
                            team.AssignHelper(friend);
                            if (cacheItemID == friend.LeaderHeroInfo.ItemID)
                            {
                                if (null != cache && i < cache.SelectIndex.Count)
                                {
                                    team.SetHelperSkill(cache.SelectIndex[i]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forgets the slot remembered by ClearHelper in every team, so the next AssignHelper call
        /// picks a slot afresh.
        /// </summary>
        public void ResetHelperSlot()
        {
            foreach (TeamInfo team in TeamList)
            {
                if (null != team)
                {
                    team.HelperSlot = -1;
                    team.HelperAbilityIndex = -1;
                }
            }
        }

        public void ClearHelperFromTeams()
        {
            CurrentHelper = null;
            foreach (TeamInfo team in TeamList)
            {
                if (null != team)
                {
                    team.ClearHelper();
                }
            }
        }

        public void GenerateFakeTeam()
        {
            GenerateFakeData();
            GenerateFakeData();
            GenerateFakeData();
        }

        /// <summary>
        /// Builds a team from the first five heroes in the bag, placed in slots 0 to 4, and leaves
        /// slot 5 unset.
        /// </summary>
        protected void GenerateFakeData()
        {
            TeamInfo teamInfo = new TeamInfo();
            int slotIndex = 0;
            foreach (HeroInfo heroInfo in BagSystem.Instance.BagInfoObject.HeroList)
            {
                if (slotIndex >= 5)
                    break;
                teamInfo.AssignHero(slotIndex, heroInfo, 0);
                slotIndex++;
            }
            TeamList.Add(teamInfo);
        }

        /// <summary>
        /// Collects each team's helper ability index: 0 when a team has no helper, and the last one
        /// scanned when it has several. Stores the result under the current helper's player ID.
        /// </summary>
        public void CacheFriendSelectSkill()
        {
            if (null != CurrentHelper)
            {
                int[] abilityIndex = new int[TeamList.Count];
                for (int i = 0; i < TeamList.Count; ++i)
                {
                    if (null != TeamList[i])
                    {
                        for (int j = 0; j < TeamList[i].MemberCount; ++j)
                        {
                            var memberInfo = TeamList[i].GetMemberInfoBySlotIndex(j);
                            if (null != memberInfo)
                            {
                                if (memberInfo.IsHelper)
                                {
                                    abilityIndex[i] = memberInfo.SelectAbilityIndex;
                                }
                            }
                        }
                    }
                }

                CacheFriendSelectSkill(CurrentHelper.PlayerID, CurrentHelper.ItemID.ToString(), abilityIndex);
            }
        }

        /// <summary>
        /// Applies the index to every helper, in all teams, that has unlocked it.
        /// </summary>
        public void SetHelperSkill(int index)
        {
            foreach (var team in TeamList)
            {
                if (null != team)
                {
                    for (int j = 0; j < team.MemberCount; ++j)
                    {
                        var memberInfo = team.GetMemberInfoBySlotIndex(j);
                        if (null != memberInfo)
                        {
                            if (memberInfo.IsHelper && index <= memberInfo.AvilableAbilityIndex)
                            {
                                memberInfo.SelectAbilityIndex = index;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the item ID and indexes of an existing entry for the player, or appends a new
        /// entry, then writes the whole cache to PlayerPrefs.
        /// </summary>
        private void CacheFriendSelectSkill(string playerID, string itemID, int[] selectAbilityIndex)
        {
            FriendSelectSkill friendSelect = null;
            foreach (var skill in m_CacheFriendSkillIndex)
            {
                if (skill.PlayerID == playerID)
                {
                    friendSelect = skill;
                    friendSelect.ItemID = itemID;
                    friendSelect.SelectIndex.Clear();
                    foreach (var index in selectAbilityIndex)
                    {
                        friendSelect.SelectIndex.Add(index);
                    }
                    friendSelect.SelectIndex.TrimExcess();
                }
            }
            if (null == friendSelect)
            {
                friendSelect = new FriendSelectSkill();
                friendSelect.PlayerID = playerID;
                friendSelect.ItemID = itemID;
                foreach (var index in selectAbilityIndex)
                {
                    friendSelect.SelectIndex.Add(index);
                }
                m_CacheFriendSkillIndex.Add(friendSelect);
            }

            SaveCachedFriendSkill();
        }

        /// <summary>
        /// Returns the last entry for the player, or null when there is none.
        /// </summary>
        public FriendSelectSkill LoadCacheFriendSelectSkill(string playerID)
        {
            FriendSelectSkill skill = null;
            
            foreach (var cache in m_CacheFriendSkillIndex)
            {
                if (cache.PlayerID == playerID)
                {
                    skill = cache;
                }
            }

            return skill;
        }

        /// <summary>
        /// Joins entries with commas. An empty cache deletes the key instead of storing an empty
        /// string.
        /// </summary>
        public void SaveCachedFriendSkill()
        {
            string cacheList = string.Empty;
            for (int i = 0; i < m_CacheFriendSkillIndex.Count; ++i)
            {
                if (i != m_CacheFriendSkillIndex.Count - 1)
                {
                    cacheList += m_CacheFriendSkillIndex[i].ToString() + ",";
                }
                else
                {
                    cacheList += m_CacheFriendSkillIndex[i].ToString();
                }
            }
            if (false == string.IsNullOrEmpty(FRIEND_CACHE_SKILL_INDEX) && false == string.IsNullOrEmpty(cacheList))
            {
                PlayerPrefs.SetString(FRIEND_CACHE_SKILL_INDEX, cacheList);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.DeleteKey(FRIEND_CACHE_SKILL_INDEX);
            }
        }

        /// <summary>
        /// Splits the stored text on commas and parses each entry. With no key, the cache is left
        /// empty.
        /// </summary>
        public void LoadCachedFriendSkill()
        {
            m_CacheFriendSkillIndex.Clear();
            if (PlayerPrefs.HasKey(FRIEND_CACHE_SKILL_INDEX))
            {
                string cacheRaw = PlayerPrefs.GetString(FRIEND_CACHE_SKILL_INDEX, string.Empty);
                var skills = cacheRaw.Split(',');
                foreach (var skill in skills)
                {
                    m_CacheFriendSkillIndex.Add(new FriendSelectSkill(skill));
                }
            }
        }
	}
}
