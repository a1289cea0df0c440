// The game server stand-in's account requests: account creation, login, name change and the
// device move (code issued on the old device, taken on the new one).
using System;
using System.Globalization;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        [Handles(257, WithoutSession = true)]
        private void Login(Request request)
        {
            if (!m_Players.TryGetValue(request.Envelope.PlayerID ?? "", out Player player))
            {
                request.Error(ERROR_NO_PLAYER, "No such player");
                return;
            }
            if (player.MovedPrivateIDs.Contains(request.Envelope.PrivateID))
            {
                request.Error(ERROR_DEVICE_CHANGED, "The account has moved to another device");
                return;
            }
            if (player.PrivateID != request.Envelope.PrivateID)
            {
                request.Error(ERROR_FAILED_TO_LOGIN, "Wrong private id");
                return;
            }
            request.Player = player;
            player.SessionID = m_Random.Next(1, int.MaxValue);
            AddLoginReplies(request);
        }

        /// <summary>A new player with a 9-digit player id and a GUID private id, logged in at once.</summary>
        [Handles(258, WithoutSession = true)]
        private void CreateNewAccount(Request request)
        {
            string playerID;
            do playerID = m_Random.Next(100000000, 1000000000).ToString(CultureInfo.InvariantCulture);
            while (m_Players.ContainsKey(playerID));
            var player = new Player
            {
                PlayerID = playerID,
                PrivateID = Guid.NewGuid().ToString(),
                SessionID = m_Random.Next(1, int.MaxValue),
                Name = request.Read<RequestChangeNameSchema>().NewName,
            };
            m_Players[playerID] = player;
            request.Player = player;
            AddLoginReplies(request);
        }

        public const int ERROR_DEVICE_CHANGED = 262;
        public const int ERROR_WRONG_INHERIT_CODE = 264;
        /// <summary>Seconds a device-change code stays valid.</summary>
        public const uint INHERIT_CODE_LIFETIME = 24 * 60 * 60;
        private const string CODE_CHARACTERS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>The code in force, or a new one when none is: the code and the seconds it has left.</summary>
        [Handles(260)]
        private void ChangeDeviceCode(Request request)
        {
            Player p = request.Player;
            if (string.IsNullOrEmpty(p.InheritCode) || p.InheritCodeExpires <= DateTime.UtcNow)
            {
                var code = new char[8];
                for (int i = 0; i < code.Length; i++) code[i] = CODE_CHARACTERS[m_Random.Next(CODE_CHARACTERS.Length)];
                p.InheritCode = new string(code);
                p.InheritCodeExpires = DateTime.UtcNow.AddSeconds(INHERIT_CODE_LIFETIME);
            }
            request.Add(PacketIDType.REPLY_CHANGE_DEVICE_CODE, new ReplyInheritCodeSchema
            {
                InheritCode = p.InheritCode,
                RemainTime = (uint)Math.Ceiling((p.InheritCodeExpires - DateTime.UtcNow).TotalSeconds),
            });
        }

        /// <summary>Takes a code (issued in capitals) on a new device: the account gets a new private id
        /// there, the old device's id stops working and the code is spent.</summary>
        [Handles(261, WithoutSession = true)]
        private void ChangeDevice(Request request)
        {
            var move = request.Read<RequestInheritAccountSchema>();
            Player p = FindPlayer(move.PlayerID);
            if (p == null || string.IsNullOrEmpty(p.InheritCode) || p.InheritCodeExpires <= DateTime.UtcNow
                || p.InheritCode != move.InheritCode)
            {
                request.Error(ERROR_WRONG_INHERIT_CODE, "Wrong player id or device-change code");
                return;
            }
            p.MovedPrivateIDs.Add(p.PrivateID);
            p.PrivateID = Guid.NewGuid().ToString();
            p.SessionID = 0;
            p.InheritCode = string.Empty;
            request.Player = p;
            request.Add(PacketIDType.REPLY_DEVICE_PRIVATE_CODE, new ReplyDevicePrivateCodeSchema
            {
                PrivateID = p.PrivateID,
                PrivateCode = Guid.NewGuid().ToString("N"),
            });
        }

        /// <summary>The reply is the bare change-name packet, which the client takes as the confirmation.</summary>
        [Handles(262)]
        private void ChangeName(Request request)
        {
            request.Player.Name = request.Read<RequestChangeNameSchema>().NewName;
            request.Replies.Add(new PacketDataSchema { PacketID = (uint)PacketIDType.REPLY_CHANGE_NAME });
        }

        private void AddLoginReplies(Request request)
        {
            Player p = request.Player;
            request.Add(PacketIDType.REPLY_LOGIN, new ReplyLoginSchema
            {
                Success = true,
                SessionID = p.SessionID,
                PlayerInfo = new PlayerInfoSchema
                {
                    PrivateID = p.PrivateID,
                    PlayerID = p.PlayerID,
                    Name = p.Name,
                    Experience = p.Experience,
                    Level = p.Level,
                    MaxStamina = p.MaxStamina,
                    Stamina = p.Stamina,
                    StaminaRecoverTime = p.StaminaRecoverStart.ToString(TIME_FORMAT, CultureInfo.InvariantCulture),
                    Cost = p.Cost,
                    LevelProgress = p.LevelProgress,
                },
            });
            request.Add(PacketIDType.REPLY_STAMINA_RECOVER_CYCLE, new ReplyStaminaRecoverCycle { StaminaRecoverCycle = STAMINA_RECOVER_CYCLE });
            foreach (Action<Request> part in m_LoginParts) part(request);
        }
    }
}
