// The game server stand-in's friends of one player: friends, the invitations received, the helpers
// used since the last reset, and the gold earned by helping others, paid at the next login.
using System;
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        public readonly List<string> Friends = new List<string>();
        /// <summary>The players who invited this one, oldest first.</summary>
        public readonly List<string> Invitations = new List<string>();
        public readonly List<string> UsedHelpers = new List<string>();
        public DateTime LastLogin = DateTime.UtcNow;
        /// <summary>Earned by helping since the last login: gold, and the friends and others helped.</summary>
        public uint HelpGold, HelpedFriends, HelpedOthers;
        /// <summary>All the gold ever earned by helping.</summary>
        public uint HelpGoldTotal;

        /// <summary>The hero others see as this player's helper: the first hero of the bag.</summary>
        public BagItemSchema Leader
        {
            get
            {
                return Items.Find(i => StandInServer.Content.Get<UnitContent>((int)i.ItemID, ContentType.CONTENT_UNIT)?.unitTypeID == 1);
            }
        }
    }
}
