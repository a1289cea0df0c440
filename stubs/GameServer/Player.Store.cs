// The game server stand-in's store state of one player: when each rewarded ad may next pay out.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>By ads row id (the config's adsList): the time its cool-down ends.</summary>
        public readonly Dictionary<int, DateTime> AdsCoolDownEnds = new Dictionary<int, DateTime>();
    }
}
