/*
 * Keeps the player's friend, stranger, invitation and helper lists in step with server replies and
 * runs one confirmed friend operation at a time. Replies reach Process, which starts unit content
 * loaders for every listed player's unit and equipment and fills the lists in a coroutine once all
 * loaders have called back. Helpers are rebuilt locally from friends and level-bucketed strangers.
 * An operation stores a FriendOperationTask and shows a yes/no box; the buttons send the request,
 * and the connection handlers update lists and UI before FinishFriendOperationTask clears the
 * task.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GalriVo;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Friend system.
	/// </summary>
	public class FriendSystem : MonoBehaviour, IPacketProcessable
	{
		/// <summary>
		/// Operation kinds for FriendOperationTask, with NONE as the zero value.
		/// FRIEND_INVITE_AFTER_BATTLE uses the same invite request and result handling as
		/// FRIEND_INVITE, but it is started from saved recovery data.
		/// </summary>
		public enum FriendOperationType { NONE = 0, FRIEND_INVITE, FRIEND_ACCEPT, FRIEND_REJECT, FRIEND_DELETE, FRIEND_SEARCH, FRIEND_ALL_REJECT, FRIEND_INVITE_AFTER_BATTLE }
		/// <summary>
		/// The single pending operation. Info is the target player, and IsSend turns true once the
		/// request is created; FinishFriendOperationTask uses it to choose between a success box
		/// and just clearing the Cover pages.
		/// </summary>
		public class FriendOperationTask { public FriendOperationType Type; public FriendInfo Info; public bool IsSend; }

		/// <summary>
		/// Cached config values that FriendBonus and AdvanturerBonus read lazily; zero means not
		/// read yet.
		/// </summary>
		protected int m_FriendBonus;
		protected int m_AdvanturerBonus;

		/// <summary>
		/// Formatted into the after-battle invite prompt. It is separate from FriendPoint, which
		/// comes from the collection packet.
		/// </summary>
		public int FriendReward;


		/// <summary>
		/// Counts unit loaders started by LoadFriendCollection that have not yet called Callback.
		/// WaitForReady holds the collection back until this reaches zero.
		/// </summary>
		private int m_LoadFriendCollectionCount = 0;
		/// <summary>
		/// The latest collection packet waiting for its loaders. A non-null value also means a
		/// WaitForReady coroutine is already running.
		/// </summary>
		private ReplyFriendCollection m_PendingFriendCollection = null;

		/// <summary>
		/// The same pair for the ReplyFriendList path: the outstanding loader count and the packets
		/// WaitForReplyFriendListReady will apply in order.
		/// </summary>
		private int m_LoadReplyFriendListCount = 0;
		private List<ReplyFriendList> m_PendingReplyFriendList = null;

		/// <summary>
		/// Each list holds FriendInfo objects built from server data. Operations move objects
		/// between the lists by reference and match players by PlayerID.
		/// </summary>
		private List<FriendInfo> m_FriendList = new List<FriendInfo>();
		private List<FriendInfo> m_StrangerList = new List<FriendInfo>();
		private List<FriendInfo> m_InvitedList = new List<FriendInfo>();
		/// <summary>
		/// Filled by RefreshHelperList from the friend and stranger lists.
		/// </summary>
		private List<FriendInfo> m_HelperList = new List<FriendInfo>();

		/// <summary>
		/// Player IDs left out of helper selection. Server packets replace this list, a reset
		/// clears it, and MarkedCurrentHelperToUsedStatus adds to it.
		/// </summary>
		private List<string> m_UsedPlayerIDList = new List<string>();

		/// <summary>
		/// Helper caps: at most 15 helpers in total, and friends fill at most the first 10 slots;
		/// strangers fill what remains.
		/// </summary>
		public readonly int TotalHelperMax = 15;
		public readonly int FriendHelperMax = 10;

		/// <summary>
		/// Minimum real seconds between throttled syncs. The timers hold the
		/// Time.realtimeSinceStartup of the last send and start at zero, so SyncFriendList sends
		/// nothing during the first 180 real seconds.
		/// </summary>
		private readonly float m_SyncIntervalTime = 180f;
		private float SyncFriendTimer = 0f;

		/// <summary>
		/// When set, the next SyncStrangerList ignores the interval. It is cleared after that
		/// attempt whether or not a connection was created.
		/// </summary>
		public bool ForceRefreshStrangerList = false;
		private float SyncStrangerTimer = 0;


		/// <summary>
		/// FriendMax and FriendPoint are both set from each ReplyFriendCollection in Process.
		/// </summary>
		public uint FriendMax { get; private set; }

		private static FriendSystem m_Instance = null;

		public uint FriendPoint { get; private set; }

		/// <summary>
		/// Creates, on first access, a persistent GameObject that holds the component. It adds that
		/// object to ManagerList and registers the component with PacketActionManager, so server
		/// replies reach Process.
		/// </summary>
		public static FriendSystem Instance
		{
			get
			{
				if (m_Instance == null)
				{
					GameObject friendSystemGO = new GameObject("FriendSystem");
					m_Instance = friendSystemGO.AddComponent<FriendSystem>();

					ManagerList.Instance.AddInToList(friendSystemGO);
					DontDestroyOnLoad(friendSystemGO);

					PacketActionManager.Instance.Register(m_Instance);
				}
				return m_Instance;
			}
		}


		/// <summary>
		/// Friends, Strangers and InvitedList return the live lists, so callers see later server
		/// updates and their own changes affect this system.
		/// </summary>
		public List<FriendInfo> Friends
		{
			get { return m_FriendList; }
		}

		public List<FriendInfo> Strangers
		{
			get{ return m_StrangerList; }
		}


		/// <summary>
		/// Returns [min, max] levels around the player's level. Min is level-10 but not below 1,
		/// and max is level+10. Level 5 gives [1, 15]; level 30 gives [20, 40]. A new array is
		/// built on each read.
		/// </summary>
		public int[] FriendLevelRange
		{
			get
			{
				int level = PlayerSystem.Instance.PlayerInfo.Level;
				return new int[2]{ Mathf.Clamp(level-10,1, level), level+10};
			}
		}


		public List<FriendInfo> InvitedList
		{
			get{ return m_InvitedList; }
		}

		/// <summary>
		/// Rebuilds the helper list on read when it is empty. If the rebuild still finds no one,
		/// every later read rebuilds again.
		/// </summary>
		public System.Collections.Generic.List<FriendInfo> Helpers
		{
			get
			{
				if (m_HelperList.Count == 0)
				{
					RefreshHelperList();
				}

				return m_HelperList;
			}
		}

		public int FriendCount
		{
			get{ return m_FriendList.Count; }
		}

		public int InvitedCount
		{
			get{ return m_InvitedList.Count; }
		}

		/// <summary>
		/// Null when no operation is pending. AskForFriendOperation starts nothing while it is set,
		/// and FinishFriendOperationTask resets it.
		/// </summary>
		public FriendOperationTask FriendOperation{ get; private set; }



		/// <summary>
		/// Reads friendBonus from config on first use. Because zero marks not-read, a configured
		/// value of zero is read again on every access; AdvanturerBonus does the same with
		/// strangerBonus.
		/// </summary>
		public int FriendBonus
		{
			get
			{
				if(m_FriendBonus == 0)
				{
					m_FriendBonus = ContentManager.Instance.ConfigContent.friendBonus;
				}
				return m_FriendBonus;
			}
		}

		public int AdvanturerBonus
		{
			get
			{
				if(m_AdvanturerBonus == 0)
				{
					m_AdvanturerBonus = ContentManager.Instance.ConfigContent.strangerBonus;
				}
				return m_AdvanturerBonus;
			}
		}

		// Use this for initialization
		public bool Initialize () 
		{
			return true;
		}

		//////////////////////////////////////IPacketProcessable/////////////////////////
		#region IPacketProcessable implementation

		public int Priority 
		{
			get { return PacketActionManager.Process_Priority_DEFAULT; }
		}

		/// <summary>
		/// True only when neither load path has loaders outstanding. Loaders raise the counters
		/// when they start, and Callback and CallbackReplyFriendList lower them.
		/// </summary>
		public bool IsReady
		{
			get
			{
				return m_LoadFriendCollectionCount <= 0 && m_LoadReplyFriendListCount <= 0;
			}
		}

		/// <summary>
		/// Starts one unit loader per listed player for ItemID, plus a second when EquipmentID is
		/// nonzero, and counts each so WaitForReady knows when all have finished. Two friends and
		/// one stranger, one of them with equipment, add 4 to the counter. WaitForReady fills the
		/// lists later.
		/// </summary>
		public bool LoadFriendCollection(ReplyFriendCollection packet)
		{
			foreach (DetailFriendDataSchema data in packet.Data.FriendList)
			{
				m_LoadFriendCollectionCount++;
				UnitContentLoader.CreateLoader((int)data.ItemID, Callback);

				if (data.EquipmentID != 0)
				{
					m_LoadFriendCollectionCount++;
					UnitContentLoader.CreateLoader((int)data.EquipmentID, Callback);
				}
			}

			foreach (DetailFriendDataSchema data in packet.Data.NonFriendList)
			{
				m_LoadFriendCollectionCount++;
				UnitContentLoader.CreateLoader((int)data.ItemID, Callback);

				if (data.EquipmentID != 0)
				{
					m_LoadFriendCollectionCount++;
					UnitContentLoader.CreateLoader((int)data.EquipmentID, Callback);
				}
			}

			foreach (DetailFriendDataSchema data in packet.Data.InvitedList)
			{
				m_LoadFriendCollectionCount++;
				UnitContentLoader.CreateLoader((int)data.ItemID, Callback);

				if (data.EquipmentID != 0)
				{
					m_LoadFriendCollectionCount++;
					UnitContentLoader.CreateLoader((int)data.EquipmentID, Callback);
				}
			}

			// The used-ID list is replaced at once, before the loaders finish, so any helper
			// rebuild in between already sees it.
			m_UsedPlayerIDList = new List<string>(packet.Data.UsePlayerIDList);

			// Only one waiting routine runs at a time. It reads the latest packet.
			bool waiting = m_PendingFriendCollection != null;
			// A second packet that arrives during loading replaces the pending one. Its loaders
			// add to the same counter, so the running coroutine waits for both packets' loaders
			// and then applies only the newer packet.
			m_PendingFriendCollection = packet;
			if (!waiting)
			{
				StartCoroutine(WaitForReady());
			}

			return true;
		}

		private void Callback(object resource)
		{
			m_LoadFriendCollectionCount--;
		}

		/// <summary>
		/// Polls once per frame until every collection loader has called back, then appends the
		/// pending packet's players. Friends and invites whose PlayerID is already present are
		/// skipped, while strangers are appended as they come. Process clears all three lists
		/// before each new collection.
		/// </summary>
		private IEnumerator WaitForReady()
		{
			while (m_LoadFriendCollectionCount > 0)
			{
				yield return null;
			}

			ReplyFriendCollection packet = m_PendingFriendCollection;

			foreach (DetailFriendDataSchema data in packet.Data.FriendList)
			{
				if (!IsFriendExisted(data.PlayerID))
				{
					FriendInfo friend = new FriendInfo(data);
					m_FriendList.Add(friend);
				}
			}

			foreach (DetailFriendDataSchema data in packet.Data.NonFriendList)
			{
				FriendInfo friend = new FriendInfo(data);
				m_StrangerList.Add(friend);
			}

			foreach (DetailFriendDataSchema data in packet.Data.InvitedList)
			{
				if (!IsInvitedExisted(data.PlayerID))
				{
					FriendInfo friend = new FriendInfo(data);
					m_InvitedList.Add(friend);
				}
			}

			// Clearing the pending packet lets the next LoadFriendCollection start a new
			// coroutine.
			m_PendingFriendCollection = null;
		}
		///////////////////////////////ReplyFriendList com from server/////////////////////////

		private void LoadReplyFriendList(List<ReplyFriendList> packets)
		{
			foreach(ReplyFriendList packet in packets)
			{
				foreach (DetailFriendDataSchema data in packet.Data.DataList)
				{
					m_LoadReplyFriendListCount++;
					UnitContentLoader.CreateLoader((int)data.ItemID, CallbackReplyFriendList);

					if (data.EquipmentID != 0)
					{
						m_LoadReplyFriendListCount++;
						UnitContentLoader.CreateLoader((int)data.EquipmentID, CallbackReplyFriendList);
					}
				}
			}

			if (m_PendingReplyFriendList == null)
			{
				m_PendingReplyFriendList = new List<ReplyFriendList>(packets);
				StartCoroutine(WaitForReplyFriendListReady(m_PendingReplyFriendList));
			}
			else
			{
				m_PendingReplyFriendList.AddRange(packets);
			}
		}

		private void CallbackReplyFriendList(object resource)
		{
			m_LoadReplyFriendListCount--;
		}

		/// <summary>
		/// Once all reply loaders are done, applies each packet by its tag in arrival order; tags
		/// without a case are ignored.
		/// </summary>
		private IEnumerator WaitForReplyFriendListReady(List<ReplyFriendList> packets)
		{
			while(m_LoadReplyFriendListCount > 0)
			{
				yield return null;
			}

			foreach(ReplyFriendList packet in packets)
			{
				switch(packet.Data.Tag)
				{
				// Appends strangers whose PlayerID is not yet present, then rebuilds helpers so
				// the new strangers can be chosen.
				case RequestFriendList.TagType.REQUEST_FRIEND_GET_NONFRIEND:
				{
					foreach (var data in packet.Data.DataList)
					{
						var retVal = m_StrangerList.Find(each => each.PlayerID == data.PlayerID);
						if(retVal == null)
						{
							FriendInfo friend = new FriendInfo(data);
							m_StrangerList.Add(friend);
						}
					}
				}
					RefreshHelperList();
					break;
				// Replaces the invitation list with the server's list.
				case RequestFriendList.TagType.REQUEST_FRIEND_GET_INVITED:
				{
					m_InvitedList.Clear();

					foreach (var data in packet.Data.DataList)
					{
						FriendInfo friend = new FriendInfo(data);
						m_InvitedList.Add(friend);
					}
				}
					break;
				// Replaces the friend list. For each friend it removes the first stranger with the
				// same PlayerID, so no player is listed both as friend and stranger.
				case RequestFriendList.TagType.FRIEND_GET_FRIEND:
				{
					m_FriendList.Clear();

					foreach (var data in packet.Data.DataList)
					{
						if (!IsFriendExisted(data.PlayerID))
						{
							FriendInfo friend = new FriendInfo(data);
							m_FriendList.Add(friend);
						}

						for(int i = 0; i < m_StrangerList.Count; i++)
						{
							FriendInfo stranger = m_StrangerList[i];
							if (stranger != null && stranger.PlayerID == data.PlayerID)
							{
								m_StrangerList.RemoveAt(i);
								break;
							}
						}
					}
				}
					break;
				// Adds entries to the invitation list when their PlayerID is missing and keeps the
				// existing ones.
				case RequestFriendList.TagType.REQUEST_FRIEND_GET_RECOMMAND:
				{
					foreach (var data in packet.Data.DataList)
					{
						if (!IsInvitedExisted(data.PlayerID))
						{
							FriendInfo friend = new FriendInfo(data);
							m_InvitedList.Add(friend);
						}
					}
				}
					break;
				// Search results are handled like friend additions: appended when missing and
				// removed from the strangers.
				case RequestFriendList.TagType.REQUEST_FRIEND_SEARCH:
				{
					foreach (var data in packet.Data.DataList)
					{
						if (!IsFriendExisted(data.PlayerID))
						{
							FriendInfo friend = new FriendInfo(data);
							m_FriendList.Add(friend);
						}

						for(int i = 0; i < m_StrangerList.Count; i++)
						{
							FriendInfo stranger = m_StrangerList[i];
							if (stranger != null && stranger.PlayerID == data.PlayerID)
							{
								m_StrangerList.RemoveAt(i);
								break;
							}
						}
					}
				}
					break;
				// Removes the first friend whose PlayerID matches each entry.
				case RequestFriendList.TagType.REQUEST_FRIEND_DELETE:
				{
					foreach (var data in packet.Data.DataList)
					{
						for(int i = 0; i < m_FriendList.Count; i++)
						{
							FriendInfo friend = m_FriendList[i];
							if(friend != null && friend.PlayerID == data.PlayerID)
							{
								m_FriendList.RemoveAt(i);
								break;
							}
						}
					}
				}
					break;
				}
			}

			// Releasing the pending list makes the next batch start a new coroutine.
			m_PendingReplyFriendList = null;
		}

		/// <summary>
		/// Handles one reply group in a fixed order. A friend collection resets FriendMax,
		/// FriendPoint and the three lists before reloading. A used-ID reset clears that list and
		/// rebuilds helpers, and a used-ID packet replaces the list. Friend list replies go through
		/// LoadReplyFriendList. When a group carries both used-ID packets, the replacement comes
		/// after the rebuild, so current helpers do not reflect it until the next rebuild.
		/// </summary>
		public void Process(ServerRepliedPacketGroup group)
		{
			if(group != null)
			{
				if(group.Contains<ReplyFriendCollection>())
				{
					ReplyFriendCollection packet = group.ReplyPacket<ReplyFriendCollection>();
					FriendMax = packet.Data.MaxFriendNumber;
					FriendPoint = packet.Data.FriendReward;

					m_FriendList.Clear();
					m_StrangerList.Clear();
					m_InvitedList.Clear();

					LoadFriendCollection(packet);
				}

				if(group.Contains<ReplyFriendResetUsedPlayerID>())
				{
					m_UsedPlayerIDList.Clear();
					RefreshHelperList();
				}

				if(group.Contains<ReplyFriendUsedPlayerID>())
				{
					ReplyFriendUsedPlayerID Packet = group.ReplyPacket<ReplyFriendUsedPlayerID>();
					if(Packet != null)
					{
						m_UsedPlayerIDList = new List<string>(Packet.Data.PlayerIDList);
					}
				}

				if(group.ReplyFriendListPackets != null && group.ReplyFriendListPackets.Count > 0)
				{
					LoadReplyFriendList(group.ReplyFriendListPackets);
				}
			}
		}
		#endregion
		//////////////////////////////////end IPacketProcessable/////////////////////////

		#region Helper Functions
		public bool IsInvitedListEmpty()
		{
			return (m_InvitedList.Count == 0);
		}

		/// <summary>
		/// The Existed checks scan the list linearly and compare PlayerID with ordinal string
		/// equality.
		/// </summary>
		public bool IsFriendExisted(string playerID)
		{
			foreach (FriendInfo info in m_FriendList)
			{
				if (info.PlayerID == playerID)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsStrangerExisted(string playerID)
		{
			foreach (FriendInfo info in m_StrangerList)
			{
				if (info.PlayerID == playerID)
				{
					return true;
				}
			}

			return false;
		}

		public bool IsInvitedExisted(string playerID)
		{
			foreach (FriendInfo info in m_InvitedList)
			{
				if (info.PlayerID == playerID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Searches friends, then strangers, then the current helper list, then invitations, and
		/// returns the first match or null. It reads the helper list directly, so an empty helper
		/// list is not rebuilt here.
		/// </summary>
		public FriendInfo GetInfo(string PlayerID)
		{
			FriendInfo friend = null;

			friend = GetFriend(PlayerID);
			if(friend != null )
			{
				return friend;
			}

			friend = GetStranger(PlayerID);
			if(friend != null)
			{
				return friend;
			}

			friend = GetHelper(PlayerID);
			if(friend != null)
			{
				return friend;
			}

			friend = GetInvitedInfo(PlayerID);
			if(friend != null)
			{
				return friend;
			}

			return friend;
		}

		/// <summary>
		/// The Get lookups skip null entries and return the first match by PlayerID, or null.
		/// </summary>
		public FriendInfo GetFriend(string PlayerID)
		{
			FriendInfo friend = null;

			foreach(FriendInfo info in m_FriendList)
			{
				if (info != null && info.PlayerID == PlayerID)
				{
					friend = info;
					break;
				}
			}

			return friend;
		}

		public FriendInfo GetStranger(string PlayerID)
		{
			FriendInfo stranger = null;

			foreach(FriendInfo info in m_StrangerList)
			{
				if (info != null && info.PlayerID == PlayerID)
				{
					stranger = info;
					break;
				}
			}

			return stranger;
		}

		public FriendInfo GetInvitedInfo(string PlayerID)
		{
			FriendInfo invite = null;

			foreach(FriendInfo info in m_InvitedList)
			{
				if (info != null && info.PlayerID == PlayerID)
				{
					invite = info;
					break;
				}
			}
			
			return invite;
		}

		public FriendInfo GetHelper(string PlayerID)
		{
			FriendInfo helper = null;
			
			foreach(FriendInfo info in m_HelperList)
			{
				if (info != null && info.PlayerID == PlayerID)
				{
					helper = info;
					break;
				}
			}

			return helper;
		}

		/// <summary>
		/// Drops strangers below the lower bound of FriendLevelRange; the upper bound is not
		/// applied. At level 30 the bound is 20, so a level-19 stranger is removed and a level-60
		/// one stays.
		/// </summary>
		public void FilterOutStrangerList()
		{
			int min_level = FriendLevelRange[0];
			m_StrangerList.RemoveAll(info => info.PlayerLevel<min_level);
		}

		/// <summary>
		/// Builds up to 15 helpers. It leaves out friends and strangers whose ItemID the active
		/// team reports as a same character, and anyone whose PlayerID is marked used. Up to 10
		/// friends are drawn at random first. Strangers then fill the rest, taken from level
		/// buckets starting nearest the player's level. It works on a copy and local buckets, so
		/// the friend and stranger lists stay unchanged.
		/// </summary>
		public void RefreshHelperList()
		{
			m_HelperList.Clear();

			List<FriendInfo> friendHelperListOne = new List<FriendInfo>(m_FriendList);

			// Four stranger buckets: 0 is within FriendLevelRange, 1 within it widened by 10, 2
			// widened by 20, and 3 holds everyone else.
			List<List<FriendInfo>> nearByfriendHelperListOne = new List<List<FriendInfo>>(4);
			for (int i = 0; i < 4; i++)
			{
				nearByfriendHelperListOne.Add(new List<FriendInfo>(8));
			}

			// The team is used without a null check, so an active team must exist when helpers are
			// rebuilt.
			TeamInfo team_info = TeamSystem.Instance.GetActiveTeam();

			//Remove FriendInfo contain the same character with team_info
			friendHelperListOne.RemoveAll(friend => team_info.ContainsSameCharacter(friend.ItemID) || m_UsedPlayerIDList.Contains(friend.PlayerID));

			int[] baseRange = FriendLevelRange;

			foreach (FriendInfo stranger in m_StrangerList)
			{
				//Remove FriendInfo contain the same character with team_info
				// FriendInfo not been used
				if(!team_info.ContainsSameCharacter(stranger.ItemID) && !m_UsedPlayerIDList.Contains(stranger.PlayerID))
				{
					bool isAdded = false;
					// Tries the narrowest range first. At level 30 the base range is [20, 40]. A
					// level-45 stranger misses bucket 0 and lands in bucket 1, [10, 50]. A
					// level-75 one also misses bucket 2, [1, 60], and goes to bucket 3.
					for(int i=0; i<3; i++)
					{
						isAdded = AddHelpersInRange(nearByfriendHelperListOne[i], stranger, baseRange, i*10);
						if(isAdded)
						{
							break;
						}
					}

					if(!isAdded)
					{
						nearByfriendHelperListOne[3].Add(stranger);
					}
				}
			}

			// Friends go first, with a cap of 10. Only if the total is still under 15 are the
			// buckets drained in order, with no cap but the total, stopping as soon as it reaches
			// 15. With 4 eligible friends and 20 strangers in bucket 0, the result is 4 friends
			// and 11 bucket-0 strangers.
			if(KeepCollectingHelpers(m_HelperList, friendHelperListOne, FriendHelperMax))
			{
				for(int i=0; i<4; i++)
				{
					if(!KeepCollectingHelpers(m_HelperList,nearByfriendHelperListOne[i],0))
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adds the player to the bucket when their level lies in the base range widened by
		/// zoneValue on both sides, with the lower edge kept at 1 or more, and reports whether it
		/// did.
		/// </summary>
		private bool AddHelpersInRange(List<FriendInfo> helperList, FriendInfo friend, int[] baseRange, int zoneValue)
		{
			if(friend.PlayerLevel >= Mathf.Max((baseRange[0] - zoneValue),1) && friend.PlayerLevel <= (baseRange[1] + zoneValue))
			{
				helperList.Add(friend);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Keeps the collecting helpers from sourceList to destList.
		/// </summary>
		/// <returns>returns true if TotalMaxHelper is not achieved</returns>
		private bool KeepCollectingHelpers(List<FriendInfo> destList, List<FriendInfo> sourceList, int limit)
		{
			// Moves randomly chosen entries from sourceList into destList while destList is under
			// TotalHelperMax and sourceList is not empty. A positive limit also caps destList's
			// total count, not the number taken from this source; zero adds no extra cap. Moved
			// entries are removed from sourceList, so callers pass copies.
			while (destList.Count < TotalHelperMax && sourceList.Count > 0 &&
			       ((limit>0 && destList.Count < limit) || limit == 0))
			{
				int randomIndex = UnityEngine.Random.Range(0, sourceList.Count);
				FriendInfo selectedHelper = sourceList[randomIndex];
				
				if(selectedHelper != null)
				{
					destList.Add(selectedHelper);
					sourceList.RemoveAt(randomIndex);
				}
			}
			
			return destList.Count < TotalHelperMax;
		}

		#endregion

		#region FriendOperation

		/// <summary>
		/// Starts an after-battle invite for the friend saved by game recovery. It replaces any
		/// pending FriendOperation without the pending check that AskForFriendOperation makes.
		/// OnInvitationMessageBoxCreatedCallback fills the prompt from the saved data.
		/// </summary>
		public void AskForFriendInvitationAfterGameRecovery()
		{
			RecoverableGameData.FriendInfoSaveData data = GameRecoveryManager.Instance.SelectedFriendData;

			if (data != null)
			{
				FriendOperation = new FriendOperationTask();
				FriendOperation.Info=new FriendInfo(data);
				FriendOperation.Type = FriendOperationType.FRIEND_INVITE_AFTER_BATTLE;

				UIUtility.ShowYesNoPage(string.Empty, string.Empty, "FriendContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
				                  OnYesClick, OnNoClick, OnInvitationMessageBoxCreatedCallback);
			}
		}

		/// <summary>
		/// Records the task and shows a confirmation box whose buttons call OnYesClick or
		/// OnNoClick. It does nothing while another task is pending, or for reject-all with no
		/// invitations. Reject-all sets its box with text ids; the other types use a FriendContent
		/// body filled in OnMessageBoxCreatedCallback.
		/// </summary>
		public void AskForFriendOperation(FriendInfo info, FriendOperationType type)
		{
			if (FriendOperation == null)
			{
				if (type == FriendOperationType.FRIEND_ALL_REJECT && m_InvitedList.Count == 0)
				{
					return;
				}

				FriendOperation = new FriendOperationTask();
				FriendOperation.Info = info;
				FriendOperation.Type = type;

				if (type == FriendOperationType.FRIEND_ALL_REJECT)
				{
					UIUtility.ShowYesNoPage("id_friend_system_friend_reject_all_yes_no_title", "id_friend_system_friend_reject_all_yes_no_content", 
						                        string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
					                            OnYesClick, OnNoClick, OnMessageBoxCreatedCallback);
				}
				else
				{
					UIUtility.ShowYesNoPage(string.Empty, string.Empty, "FriendContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
					                        OnYesClick, OnNoClick, OnMessageBoxCreatedCallback);
				}
			}
		}

		/// <summary>
		/// Requests the full friend list at most once per 180 real seconds. It returns null when
		/// throttled or when no connection was created. The timer moves only when a connection is
		/// created, so a failed creation can be retried at once.
		/// </summary>
		public ServerConnection SyncFriendList()
		{
			ServerConnection serverConnection = null;

			if(Time.realtimeSinceStartup - SyncFriendTimer > m_SyncIntervalTime)
			{
				serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendList(RequestFriendList.TagType.FRIEND_GET_FRIEND), null);

				if (serverConnection != null)
				{
					// Resets the shared retry counter and installs this class's handlers. Their
					// failure and timeout paths call FinishFriendOperationTask(false), which also
					// ends any pending friend operation.
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;

					SyncFriendTimer = Time.realtimeSinceStartup;
				}
				else
				{
					Debug.LogError("SyncFriendList error");
				}
			}

			return serverConnection;
		}

		/// <summary>
		/// Not throttled: every call requests the invitation list.
		/// </summary>
		public ServerConnection SyncInvitedList()
		{
			ServerConnection serverConnection = null;

			serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendList(RequestFriendList.TagType.REQUEST_FRIEND_GET_INVITED), null);
			
			if (serverConnection != null)
			{
				m_RetryCounter = 0;
				serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
				serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
				serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
				serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
				serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
				serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
				serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
			}
			else
			{
				Debug.LogError("SyncInvitedList error");
			}

			return serverConnection;
		}


		/// <summary>
		/// Rebuilds helpers from current data before asking. An empty stranger list forces a
		/// request even within the interval. Returns null when nothing was sent.
		/// </summary>
		public ServerConnection SyncStrangerList()
		{
			//Refresh helper list before sync stranger
			RefreshHelperList();

			ServerConnection serverConnection = null;

			if(m_StrangerList.Count == 0)
			{
				ForceRefreshStrangerList = true;
			}

			if(ForceRefreshStrangerList ||
			   Time.realtimeSinceStartup - SyncStrangerTimer > m_SyncIntervalTime)
			{
				serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendList(RequestFriendList.TagType.REQUEST_FRIEND_GET_NONFRIEND), null);
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;

					SyncStrangerTimer = Time.realtimeSinceStartup;
				}
				else
				{
					Debug.LogError("SyncStrangerList error");
				}

				ForceRefreshStrangerList = false;
			}

			return serverConnection;
		}

		/// <summary>
		/// Requests more helper candidates, excluding excludeIDList, only when the local rebuild
		/// yields fewer than 15. It shares SyncStrangerTimer, so it also delays the next unforced
		/// SyncStrangerList.
		/// </summary>
		public ServerConnection SyncFriendHelperList(List<uint> excludeIDList)
		{
			//Refresh helper list before sync stranger
			RefreshHelperList();
			
			ServerConnection serverConnection = null;

			if(m_HelperList.Count < TotalHelperMax)
			{
				serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendHelperList(excludeIDList), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
					
					SyncStrangerTimer = Time.realtimeSinceStartup;
				}
				else
				{
					Debug.LogError("SyncFriendHelperList error");
				}
			}
			
			return serverConnection;
		}

		/// <summary>
		/// Rejects every current invitation by sending all their PlayerIDs in one request.
		/// FriendOperation must be set whenever invitations exist, because IsSend is written on it.
		/// OnYesClick uses this method for reject-all.
		/// </summary>
		public void SendRejectFriendByIDListInvitation()
		{
			if (m_InvitedList.Count > 0)
			{
				FriendOperation.IsSend = true;
				List<string> playerIdList = new List<string>();

				if (playerIdList != null)
				{
					for (int i=0;i<m_InvitedList.Count;i++)
					{
						playerIdList.Add(m_InvitedList[i].PlayerID);
					}
				}

				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendRejectPlayerList(playerIdList),null);
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendRejectFriendByIDListInvitation error");
				}

			}
			
		}

		/// <summary>
		/// Reject-all by a single request tag instead of an ID list. It runs only while a
		/// FRIEND_ALL_REJECT task is pending and invitations exist.
		/// </summary>
		public void SendRejectAllInvitation()
		{
			if (m_InvitedList.Count > 0 && FriendOperation != null && 
			    FriendOperation.Type == FriendOperationType.FRIEND_ALL_REJECT)
			{
				FriendOperation.IsSend = true;

				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestOperateInvitedList(string.Empty, RequestOperateInvitedList.TagType.REQUEST_REJECT_ALL_INVITATION), null);

				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendRejectAllInvitation error");
				}
			}
		}

		/// <summary>
		/// Sends the invite for the pending task's player and covers both invite types.
		/// </summary>
		public void SendFriendInvitation()
		{
			if (FriendOperation != null && (FriendOperation.Type == FriendOperationType.FRIEND_INVITE || FriendOperation.Type == FriendOperationType.FRIEND_INVITE_AFTER_BATTLE))
			{
				FriendOperation.IsSend = true;

				RequestOperateInvitedList.TagType tagType = RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE;
				
				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestOperateInvitedList(FriendOperation.Info.PlayerID, tagType), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendFriendInvitation error");
				}
			}
		}

		/// <summary>
		/// Sends the accept request for a pending FRIEND_ACCEPT task.
		/// </summary>
		public void SendFriendAcceptInvitation()
		{
			if (FriendOperation != null && FriendOperation.Type == FriendOperationType.FRIEND_ACCEPT)
			{
				FriendOperation.IsSend = true;
				
				RequestOperateInvitedList.TagType tagType = RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_ACCEPT;
				
				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestOperateInvitedList(FriendOperation.Info.PlayerID, tagType), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendFriendAcceptInvitation error");
				}
			}
		}

		/// <summary>
		/// Serves the No button of an accept prompt. It runs only for a pending FRIEND_ACCEPT task
		/// and switches it to FRIEND_REJECT, so the success handler's reject case and
		/// FinishFriendOperationTask's reject branch apply.
		/// </summary>
		public void SendFriendRejectInvitation()
		{
			if (FriendOperation != null && FriendOperation.Type == FriendOperationType.FRIEND_ACCEPT)
			{
				FriendOperation.Type = FriendOperationType.FRIEND_REJECT;
				FriendOperation.IsSend = true;
				
				RequestOperateInvitedList.TagType tagType = RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_REJECT;
				
				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestOperateInvitedList(FriendOperation.Info.PlayerID, tagType), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendFriendRejectInvitation error");
				}
			}
		}

		/// <summary>
		/// Sends the delete request for a pending FRIEND_DELETE task.
		/// </summary>
		public void SendFriendDeletion()
		{
			if (FriendOperation != null && FriendOperation.Type == FriendOperationType.FRIEND_DELETE)
			{
				FriendOperation.IsSend = true;
				
				RequestOperateInvitedList.TagType tagType = RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_DELETE;

				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestOperateInvitedList(FriendOperation.Info.PlayerID, tagType), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("SendFriendDeletion error");
				}
			}
		}

		/// <summary>
		/// Upper-cases the ID, then sends a search only if CheckPlayerID accepts it; otherwise it
		/// shows an error box and returns null. A null ID throws at ToUpper. None of this class's
		/// connection handlers are installed here.
		/// </summary>
		public ServerConnection SearchFriend(string PlayerID)
		{
			PlayerID = PlayerID.ToUpper();
			ServerConnection serverConnection = null;

			if (CheckPlayerID(PlayerID))
			{
				RequestFriendSearch friendSearchData = new RequestFriendSearch();
				friendSearchData.PlayerID = PlayerID;
				serverConnection = ServerConnection.CreateServerConnectionUI(friendSearchData, null);
			}
			else
			{
				UIUtility.ShowOKPage("id_error", "id_friend_system_friend_search_Invalid_id", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
			}
			
			return serverConnection;
		}

		/// <summary>
		/// Accepts only nine-character strings that int.TryParse reads as a number: 123456789
		/// passes, while 12345678 and 12345678A fail. TryParse's default style also allows a
		/// leading sign and surrounding whitespace, so -12345678 passes.
		/// </summary>
		public bool CheckPlayerID(string PlayerID)
		{
			int _length = PlayerID.Length;
			const int playerIDLength = 9;

			int number = 0;
			bool isNumber = int.TryParse(PlayerID, out number);

			return (_length == playerIDLength && isNumber);
		}


		/// <summary>
		/// Acts only on groups that carry ReplyFriendOperationByPlayerID; other successful replies,
		/// such as list syncs, leave the pending task alone. Each list change needs the reply tag
		/// and the task type to agree. The task is then finished as a success, even if none was
		/// pending.
		/// </summary>
		private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
		{
			if(group != null && group.Contains<ReplyFriendOperationByPlayerID>())
			{
				if (FriendOperation != null)
				{
					AnalyticsManager.SendInvitationEvent (FriendOperation.Type);
					switch (group.ReplyPacket<ReplyFriendOperationByPlayerID>().Data.Tag)
					{
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_FRIEND_INVITE:
						break;
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_FRIEND_INVITE_ACCEPT:
						// Accept moves the task's FriendInfo object from invitations to friends,
						// using FriendInfo equality through List.Contains. It then drops the first
						// stranger with the same PlayerID.
						if (FriendOperation.Type == FriendOperationType.FRIEND_ACCEPT)
						{
							// Move friend to another list
							// Remove from Invitation
							if (m_InvitedList.Contains(FriendOperation.Info))
							{
								m_InvitedList.Remove(FriendOperation.Info);
							}
							
							if (!m_FriendList.Contains(FriendOperation.Info))
							{
								m_FriendList.Add(FriendOperation.Info);
								
								for (int i = 0; i < m_StrangerList.Count; i++)
								{
									FriendInfo stranger = m_StrangerList[i];
									if (stranger != null && stranger.PlayerID == FriendOperation.Info.PlayerID)
									{
										m_StrangerList.RemoveAt(i);
										break;
									}
								}
							}
						}
						break;
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_FRIEND_INVITE_REJECT:
						if (FriendOperation.Type == FriendOperationType.FRIEND_REJECT)
						{
							if (m_InvitedList.Contains(FriendOperation.Info))
							{
								m_InvitedList.Remove(FriendOperation.Info);
							}
						}
						break;
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_FRIEND_INVITE_DELETE:
						if (FriendOperation.Type == FriendOperationType.FRIEND_DELETE)
						{
							if (m_FriendList.Contains(FriendOperation.Info))
							{
								m_FriendList.Remove(FriendOperation.Info);
							}
						}
						break;
					// Both reject-all forms clear the local invitation list without checking the
					// task type.
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_FRIEND_INVITE_REJECT_LIST:
						m_InvitedList.Clear();
						break;
					case ReplyFriendOperationByPlayerID.TagType.REQUEST_REJECT_ALL_INVITATION:
						m_InvitedList.Clear();
						break;
					}
				}
				
				FinishFriendOperationTask(true);
			}
		}

		/// <summary>
		/// Updates the UI for the finished task by type, then clears FriendOperation. Invites pop
		/// the Cover page and show a success box only when sent and successful, and otherwise clear
		/// Cover pages. Accept and reject show a formatted success box or clear pages, and on
		/// success remove the player from the invited-list page. Delete and reject-all clear pages
		/// and, on success, update the friend or invited page.
		/// </summary>
		public void FinishFriendOperationTask(bool success)
		{
			if (FriendOperation != null)
			{
				UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Cover");

				switch (FriendOperation.Type)
				{
				case FriendOperationType.FRIEND_INVITE:
				case FriendOperationType.FRIEND_INVITE_AFTER_BATTLE:
					if (pageSystem != null)
					{
						if (FriendOperation.IsSend && success)
						{
							// Queued tasks are enabled only around the pop and the OK page, then
							// disabled again.
							pageSystem.EnableQueuedTask = true;
							pageSystem.PopPage();
							
							UIUtility.ShowOKPage("id_friend_system_friend_invite_ok_title", "id_friend_system_friend_invite_ok_content", null);
							
							pageSystem.EnableQueuedTask = false;
						}
						else
						{
							pageSystem.ClearPages();
						}
					}
					break;
				case FriendOperationType.FRIEND_DELETE:
					if (pageSystem != null)
					{
						pageSystem.ClearPages();
					}
					if (success)
					{
						FriendListPage page = UIPageManager.Instance.GetPage<FriendListPage>();

						if (page != null && page.FriendUI != null)
						{
							page.FriendUI.DeleteItem(FriendOperation.Info);
							page.UpdateUI();
						}
					}
					break;
				case FriendOperationType.FRIEND_ACCEPT:
					if (pageSystem != null)
					{
						if (FriendOperation.IsSend && success)
						{
							// The localized text is a format string that takes the player's name.
							string localizedString = SSLocalization.Instance.GetString("id_friend_system_friend_accept_ok_content");
							localizedString = string.Format(localizedString, FriendOperation.Info.PlayerName);
							
							UIUtility.ShowOKPage("id_friend_system_friend_accept_ok_title", localizedString, null);
						}
						else
						{
							pageSystem.ClearPages();
						}
					}
					if (success)
					{
						InvitedFriendListPage page = UIPageManager.Instance.GetPage<InvitedFriendListPage>();
						
						if (page != null && page.FriendUI != null)
						{
							page.FriendUI.DeleteItem(FriendOperation.Info);
							page.UpdateUI();
						}

					}

                    
					break;
				case FriendOperationType.FRIEND_REJECT:
					if (pageSystem != null)
					{
						if (FriendOperation.IsSend && success)
						{
							string localizedString = SSLocalization.Instance.GetString("id_friend_system_friend_reject_ok_content");
							localizedString = string.Format(localizedString, FriendOperation.Info.PlayerName);
							
							UIUtility.ShowOKPage("id_friend_system_friend_reject_ok_title", localizedString, null);
						}
						else
						{
							pageSystem.ClearPages();
						}
					}
					if (success)
					{
						InvitedFriendListPage page = UIPageManager.Instance.GetPage<InvitedFriendListPage>();
						
						if (page != null && page.FriendUI != null)
						{
							page.FriendUI.DeleteItem(FriendOperation.Info);
							page.UpdateUI();
						}
					}

                    
					break;
				case FriendOperationType.FRIEND_ALL_REJECT:
					if (pageSystem != null)
					{
						pageSystem.ClearPages();
					}
					if (success)
					{
						InvitedFriendListPage page = UIPageManager.Instance.GetPage<InvitedFriendListPage>();
						
						if (page != null && page.FriendUI != null)
						{
							page.FriendUI.ClearItems();
							page.UpdateUI();
						}
					}
					break;
				}
			}
			
			// This runs even when no task was pending.
			FriendOperation = null;
		}

		private void ConnectionFailedDelegate(int erroID, string erroMessage)
		{
			FinishFriendOperationTask(false);
		}
		
		private void ConnectionTimeOutDelegate()
		{
			FinishFriendOperationTask(false);
		}
		
		/// <summary>
		/// Retries failed connections only for error IDs of zero or below.
		/// </summary>
		private bool CanConnectionFailedRetryDelegate(int errorID)
		{
			return (errorID <= 0);
		}
		
		/// <summary>
		/// All requests share this counter, and each new request resets it. Each timeout increments
		/// it, so the first two timeouts retry and the third gives up.
		/// </summary>
		private int m_RetryCounter = 0;
		private bool CanTimeOutRetryDelegate()
		{
			m_RetryCounter++;
			return m_RetryCounter < 3;
		}
		
		private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
		{
		}
		
		/// <summary>
		/// Only the heading is replaced; the rest of the retry box stays as given.
		/// </summary>
		private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
		{
			messageboxOption.heading = "id_friend_system_retry_connection_title";
		}
		
		/// <summary>
		/// Routes the Yes button by task type, so FriendOperation must be set. Reject-all goes to
		/// the ID-list request; FRIEND_REJECT has no case.
		/// </summary>
		public void OnYesClick()
		{
			switch (FriendOperation.Type)
			{
			case FriendOperationType.FRIEND_INVITE:
			case FriendOperationType.FRIEND_INVITE_AFTER_BATTLE:
				FriendSystem.Instance.SendFriendInvitation();
				break;
			case FriendOperationType.FRIEND_DELETE:
				FriendSystem.Instance.SendFriendDeletion();
				break;
			case FriendOperationType.FRIEND_ACCEPT:
				FriendSystem.Instance.SendFriendAcceptInvitation();
				break;
			case FriendOperationType.FRIEND_ALL_REJECT:
				FriendSystem.Instance.SendRejectFriendByIDListInvitation();
				break;
			}
		}
		
		/// <summary>
		/// On an accept prompt, No means reject. For the other types it ends the task as
		/// unsuccessful, which clears the Cover pages.
		/// </summary>
		public void OnNoClick()
		{
			switch (FriendOperation.Type)
			{
			case FriendOperationType.FRIEND_INVITE:
			case FriendOperationType.FRIEND_DELETE:
			case FriendOperationType.FRIEND_ALL_REJECT:
			case FriendOperationType.FRIEND_INVITE_AFTER_BATTLE:
				FriendSystem.Instance.FinishFriendOperationTask(false);
				break;
			case FriendOperationType.FRIEND_ACCEPT:
				FriendSystem.Instance.SendFriendRejectInvitation();
				break;
			}
		}

		/// <summary>
		/// Fills the FriendContent body with the task's player and sets title and text ids by type.
		/// Reject-all keeps the ids given to ShowYesNoPage, and the after-battle type formats
		/// FriendReward into its text. Nothing happens if the box has no FriendContentComponent.
		/// </summary>
		private void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if (messageBoxComponent != null)
			{
				GameObject content = messageBoxComponent.GetContentGameObject();
				
				if (content != null)
				{
					FriendContentComponent friend = content.GetComponent<FriendContentComponent>();
					
					if (friend != null)
					{
						friend.UpdateUI(FriendOperation.Info);
						
						switch (FriendOperation.Type)
						{
						case FriendOperationType.FRIEND_INVITE:
							messageBoxComponent.SetTitle("id_friend_system_friend_invite_yes_no_title");
							friend.SetContentText("id_friend_system_friend_invite_yes_no_content");
							break;
						case FriendOperationType.FRIEND_DELETE:
							messageBoxComponent.SetTitle("id_friend_system_friend_delete_yes_no_title");
							friend.SetContentText("id_friend_system_friend_delete_yes_no_content");
							break;
						case FriendOperationType.FRIEND_ACCEPT:
							messageBoxComponent.SetTitle("id_friend_system_friend_accept_yes_no_title");
							friend.SetContentText("id_friend_system_friend_accept_yes_no_content");
							
							messageBoxComponent.SetYesButtonText("id_friend_system_friend_accept_yes_button_text");
							messageBoxComponent.SetNoButtonText("id_friend_system_friend_accept_no_button_text");
							break;
						case FriendOperationType.FRIEND_ALL_REJECT:
							break;
						case FriendOperationType.FRIEND_INVITE_AFTER_BATTLE:
							messageBoxComponent.SetTitle("id_friend_system_friend_invite_yes_no_title");
							string localizedString = SSLocalization.Instance.GetString("id_friend_system_friend_invite_after_battle_yes_no_content");
							localizedString = string.Format(localizedString, FriendReward);

							friend.SetContentText(localizedString);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Does the same content setup for the recovery prompt, but takes the player from the saved
		/// recovery data rather than FriendOperation.Info.
		/// </summary>
		private void OnInvitationMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if (messageBoxComponent != null)
			{
				GameObject content = messageBoxComponent.GetContentGameObject();
				
				if (content != null)
				{
					FriendContentComponent friend = content.GetComponent<FriendContentComponent>();
					
					if (friend != null)
					{
						friend.UpdateUI(GameRecoveryManager.Instance.SelectedFriendData);
						
						messageBoxComponent.SetTitle("id_friend_system_friend_invite_yes_no_title");
						string localizedString = SSLocalization.Instance.GetString("id_friend_system_friend_invite_after_battle_yes_no_content");
						localizedString = string.Format(localizedString, FriendReward);
						
						friend.SetContentText(localizedString);
					}
				}
			}
		}
		#endregion

		#region FriendInfoHelpers
		    /// <summary>
		    /// Formats the localized last-login text with the time span. Returns an empty string
		    /// when the localization is missing or empty.
		    /// </summary>
		    public string GetLastLoginTimeString(TimeSpan lastLoginTime)
		    {
		        string localizedString = SSLocalization.Instance.GetString("id_shared_lastlogin_0");
		        if (!string.IsNullOrEmpty(localizedString))
		        {
		            return string.Format(localizedString, UIUtility.GetLocalizedTimeString(lastLoginTime));
		        }
		        
		        return string.Empty;
		    }

			/// <summary>
			/// Asks the server to clear used helper IDs. No success handler is installed; Process
			/// clears the local list when a ReplyFriendResetUsedPlayerID arrives. It also restarts
			/// SyncFriendTimer, which delays the next SyncFriendList.
			/// </summary>
			public ServerConnection ResetUsedPlayerID()
			{
				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestFriendResetUsedPlayerID(), null);
				
				if (serverConnection != null)
				{
					m_RetryCounter = 0;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
					
					SyncFriendTimer = Time.realtimeSinceStartup;
				}
				else
				{
					Debug.LogError("ResetUsedPlayerID error");
				}
				
				return serverConnection;
			}

			/// <summary>
			/// Adds the ID without a duplicate check and without rebuilding, so the player is left
			/// out only from the next RefreshHelperList on.
			/// </summary>
			public void MarkedCurrentHelperToUsedStatus(FriendInfo helper)
			{
				if(helper!=null)
				{
					m_UsedPlayerIDList.Add(helper.PlayerID);
				}
			}
		#endregion
	}
}
