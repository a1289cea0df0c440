// The game server stand-in's account requests: account creation and login.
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
