/*
 * Plain data for the signed-in player, filled from the server's PlayerInfoSchema, copied field by
 * field, or restored from JSON by PlayerSystem.
 */
namespace GalriVo.Inverse
{
    public class PlayerInfo
    {
        public string PrivateID;

        public string PlayerID;

        public string Name;

        public int SessionID;

        public int Stamina;

        public int MaxStamina;

        public int Soul;

        public int Level;

        public int LevelProgress;

        /// <summary>
        /// Experience is unsigned, and PlayerSystem adds reward experience to it directly.
        /// </summary>
        public uint Experience;

        public int Cost;

        public int FriendPoint;

        public string PlayerNote;

        public string StaminaRecoverTime;

        public string ChangeDeviceCode;

        public uint CodeRemainTime;

        public PlayerInfo()
        {
        }

        /// <summary>
        /// Copies all sixteen fields one by one into the new object.
        /// </summary>
        internal PlayerInfo(PlayerInfo rhs)
        {
            PrivateID = rhs.PrivateID;
            PlayerID = rhs.PlayerID;
            Name = rhs.Name;
            SessionID = rhs.SessionID;
            Stamina = rhs.Stamina;
            MaxStamina = rhs.MaxStamina;
            Soul = rhs.Soul;
            Level = rhs.Level;
            LevelProgress = rhs.LevelProgress;
            Experience = rhs.Experience;
            Cost = rhs.Cost;
            FriendPoint = rhs.FriendPoint;
            PlayerNote = rhs.PlayerNote;
            StaminaRecoverTime = rhs.StaminaRecoverTime;
            ChangeDeviceCode = rhs.ChangeDeviceCode;
            CodeRemainTime = rhs.CodeRemainTime;
        }

        /// <summary>
        /// Only eleven fields come from the schema; SessionID, Soul, FriendPoint, ChangeDeviceCode
        /// and CodeRemainTime keep their defaults, and PlayerSystem sets SessionID right after from
        /// the login packet.
        /// </summary>
        public PlayerInfo(PlayerInfoSchema schema)
        {
            PrivateID = schema.PrivateID;
            PlayerID = schema.PlayerID;
            Name = schema.Name;
            Stamina = schema.Stamina;
            MaxStamina = schema.MaxStamina;
            Level = schema.Level;
            Experience = schema.Experience;
            Cost = schema.Cost;
            LevelProgress = schema.LevelProgress;
            PlayerNote = schema.PlayerNote;
            StaminaRecoverTime = schema.StaminaRecoverTime;
        }
    }
}
