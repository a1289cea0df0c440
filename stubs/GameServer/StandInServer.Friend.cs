// The game server stand-in's friends: the collection with every login (and the gold earned by
// helping), the friend, stranger and invitation lists, search, invite, accept, reject, delete,
// reject a list, helpers, and the used helpers (marked when a level is entered with one, reset).
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;
using FriendTag = GalriVo.Inverse.ReplyFriendOperationByPlayerID.TagType;
using ListTag = GalriVo.Inverse.RequestFriendList.TagType;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_NO_SUCH_FRIEND = 1536;
        public const int ERROR_FRIEND_OPERATION = 1537;
        public const uint FRIEND_SEARCH = 1541;
        /// <summary>The most strangers a list or helper request gives.</summary>
        public const int STRANGER_COUNT = 15;

        [AddsToLogin]
        private void AddFriends(Request request)
        {
            Player p = request.Player;
            p.LastLogin = DateTime.UtcNow;
            ConfigContent config = Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG);
            var collection = new ReplyFriendCollectionSchema
            {
                MaxFriendNumber = (uint)config.playerPropertyData[Math.Min(p.Level, config.playerPropertyData.Count) - 1].friendSlot,
                FriendReward = p.HelpGoldTotal,
            };
            collection.FriendList.AddRange(FriendData(p.Friends));
            collection.InvitedList.AddRange(FriendData(p.Invitations));
            collection.NonFriendList.AddRange(Strangers(p, null));
            collection.UsePlayerIDList.AddRange(p.UsedHelpers);
            request.Add(PacketIDType.REPLY_FRIEND_COLLECTION, collection);
            if (p.HelpGold > 0)
            {
                request.Add(PacketIDType.REPLY_FRIEND_REWARD, new ReplyFriendRewardSchema { Gold = p.HelpGold, FriendCount = p.HelpedFriends, NonFriendCount = p.HelpedOthers });
                p.Gold += p.HelpGold;
                p.HelpGold = p.HelpedFriends = p.HelpedOthers = 0;
                AddCurrencies(request);
            }
        }

        /// <summary>A level entered with this helper (for the enter-level handler): it is used until
        /// the next reset, and its player earns the friend or stranger bonus, paid at that player's
        /// next login.</summary>
        public void UseHelper(Request request, string helperID)
        {
            Player helper = FindPlayer(helperID);
            if (helper == null) return;
            ConfigContent config = Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG);
            bool friend = request.Player.Friends.Contains(helperID);
            uint gold = (uint)(friend ? config.friendBonus : config.strangerBonus);
            helper.HelpGold += gold;
            helper.HelpGoldTotal += gold;
            if (friend) helper.HelpedFriends++; else helper.HelpedOthers++;
            request.Player.UsedHelpers.Add(helperID);
            var used = new ReplyFriendUsePlayerIDSchema();
            used.PlayerIDList.AddRange(request.Player.UsedHelpers);
            request.Add(PacketIDType.REPLY_FRIEND_USED_PLAYERID, used);
        }

        [Handles(1553)]
        private void FriendList(Request request)
        {
            Player p = request.Player;
            ListTag tag = (ListTag)request.Read<RequestFriendDataListSchema>().Tag;
            IEnumerable<DetailFriendDataSchema> list;
            switch (tag)
            {
                case ListTag.FRIEND_GET_FRIEND: list = FriendData(p.Friends); break;
                case ListTag.REQUEST_FRIEND_GET_INVITED: list = FriendData(p.Invitations); break;
                case ListTag.REQUEST_FRIEND_GET_NONFRIEND: list = Strangers(p, null); break;
                default: request.Error(ERROR_UNKNOWN_REQUEST, "Unknown friend list " + tag); return;
            }
            var reply = new ReplyFriendDataListSchema { Tag = tag };
            reply.DataList.AddRange(list);
            request.Add(PacketIDType.REPLY_FRIEND_LIST, reply);
        }

        /// <summary>Helpers beside the friends: strangers whose leader is none of the team's units.</summary>
        [Handles(1554)]
        private void FriendHelperList(Request request)
        {
            var reply = new ReplyFriendDataListSchema { Tag = ListTag.REQUEST_FRIEND_GET_NONFRIEND };
            reply.DataList.AddRange(Strangers(request.Player, request.Read<RequestFriendStrangerListSchema>().ItemIDList));
            request.Add(PacketIDType.REPLY_FRIEND_LIST, reply);
        }

        /// <summary>Search (tag 1541) and the operations on one player or on every invitation.</summary>
        [Handles(1536)]
        private void FriendByPlayerID(Request request)
        {
            var data = request.Read<RequestFriendByPlayerIDSchema>();
            Player p = request.Player, other = FindPlayer(data.PlayerID);
            var tag = (FriendTag)data.Tag;
            if (other == null && tag != FriendTag.REQUEST_REJECT_ALL_INVITATION)
            {
                request.Error(ERROR_NO_SUCH_FRIEND, "No such player");
                return;
            }
            bool done = true;
            switch (tag)
            {
                case (FriendTag)FRIEND_SEARCH:
                    request.Add(PacketIDType.REPLY_FRIEND_SEARCH, new ReplyFriendSearchSchema { FriendData = FriendData(other) });
                    return;
                case FriendTag.REQUEST_FRIEND_INVITE:
                    done = other != p && !p.Friends.Contains(other.PlayerID) && !other.Invitations.Contains(p.PlayerID);
                    if (done) other.Invitations.Add(p.PlayerID);
                    break;
                case FriendTag.REQUEST_FRIEND_INVITE_ACCEPT:
                    done = p.Invitations.Remove(other.PlayerID);
                    if (done)
                    {
                        p.Friends.Add(other.PlayerID);
                        other.Friends.Add(p.PlayerID);
                        other.Invitations.Remove(p.PlayerID);
                    }
                    break;
                case FriendTag.REQUEST_FRIEND_INVITE_REJECT:
                    done = p.Invitations.Remove(other.PlayerID);
                    break;
                case FriendTag.REQUEST_FRIEND_INVITE_DELETE:
                    done = p.Friends.Remove(other.PlayerID) & other.Friends.Remove(p.PlayerID);
                    break;
                case FriendTag.REQUEST_REJECT_ALL_INVITATION:
                    p.Invitations.Clear();
                    break;
                default:
                    done = false;
                    break;
            }
            if (!done)
            {
                request.Error(ERROR_FRIEND_OPERATION, "Friend operation " + tag + " refused");
                return;
            }
            request.Add(PacketIDType.REPLY_FRIEND_OPERATION_BY_PLAYERID, new ReplyFriendByPlayerIDSchema { Tag = tag });
        }

        [Handles(1555)]
        private void FriendRejectPlayerList(Request request)
        {
            foreach (string id in request.Read<RequestRejectPlayerListSchema>().PlayerIDList) request.Player.Invitations.Remove(id);
            request.Add(PacketIDType.REPLY_FRIEND_OPERATION_BY_PLAYERID, new ReplyFriendByPlayerIDSchema { Tag = FriendTag.REQUEST_FRIEND_INVITE_REJECT_LIST });
        }

        [Handles(1556)]
        private void FriendResetUsedPlayerID(Request request)
        {
            request.Player.UsedHelpers.Clear();
            request.Add(PacketIDType.REPLY_FRIEND_RESET_USED_PLAYERID, new ReplyFriendUsePlayerIDSchema());
        }

        private IEnumerable<DetailFriendDataSchema> FriendData(IEnumerable<string> playerIDs)
        {
            return playerIDs.Select(FindPlayer).Where(f => f != null).Select(FriendData).ToList();
        }

        /// <summary>Players who are neither this one nor its friends, leaders outside the given units.</summary>
        private IEnumerable<DetailFriendDataSchema> Strangers(Player p, ICollection<uint> leaderNotIn)
        {
            return m_Players.Values.Where(o => o != p && !p.Friends.Contains(o.PlayerID) && o.Leader != null
                    && (leaderNotIn == null || !leaderNotIn.Contains(o.Leader.ItemID)))
                .Take(STRANGER_COUNT).Select(FriendData).ToList();
        }

        private static DetailFriendDataSchema FriendData(Player p)
        {
            BagItemSchema leader = p.Leader;
            return new DetailFriendDataSchema
            {
                PlayerID = p.PlayerID,
                PlayerName = p.Name,
                PlayerLevel = p.Level,
                ItemID = leader != null ? leader.ItemID : 0,
                UnitLevel = leader != null ? leader.Level : 0,
                UnlockSkillNumber = leader != null ? leader.UnlockSkillNumber : 0,
                LastLoginTime = (uint)(DateTime.UtcNow - p.LastLogin).TotalSeconds,
            };
        }
    }
}
