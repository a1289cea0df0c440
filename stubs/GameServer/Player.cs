// The game server stand-in's state of one player, kept in memory from account creation on; each
// area's part of it sits in a file of its own (Player.*.cs).
using System;

namespace GameServer
{
    public partial class Player
    {
        public string PlayerID;
        public string PrivateID;
        public int SessionID;
        public string Name;
        public int Level = 1;
        public uint Experience;
        public int MaxStamina = 20;
        public int Stamina = 20;
        public DateTime StaminaRecoverStart = DateTime.UtcNow;
        public int Cost = 10;
        public int LevelProgress;
    }
}
