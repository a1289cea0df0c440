// The game server stand-in's option state of one player.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>The promotion codes this player has claimed.</summary>
        public readonly HashSet<string> ClaimedPromotionCodes = new HashSet<string>();
    }
}
