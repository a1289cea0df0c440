// The game server stand-in's account state of one player: the device-change code and the private
// ids of the devices the account has moved away from.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>The code that moves this account to another device; empty when none is issued.</summary>
        public string InheritCode = string.Empty;
        public DateTime InheritCodeExpires;
        /// <summary>Private ids given to devices the account has since moved from.</summary>
        public readonly List<string> MovedPrivateIDs = new List<string>();
    }
}
