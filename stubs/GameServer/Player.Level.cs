// The game server stand-in's level state of one player: the level entered and not yet left (its
// waves and drops as they were sent), and the levels played, cleared or not.
using System;
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>The level in play as the enter reply gave it; null when none is.</summary>
        public ReplyEnterLevelSchema EnteredLevel;

        /// <summary>Composed level id ("land-faction-act-level") to whether it was cleared.</summary>
        public readonly Dictionary<string, bool> LevelStatus = new Dictionary<string, bool>();

        /// <summary>
        /// The stamina now, with the points recovered since StaminaRecoverStart counted in: one per
        /// cycle up to MaxStamina; a full bar starts its next cycle when it is spent.
        /// </summary>
        public int SettleStamina(DateTime now)
        {
            if (Stamina >= MaxStamina)
            {
                StaminaRecoverStart = now;
                return Stamina;
            }
            int recovered = (int)((now - StaminaRecoverStart).TotalSeconds / StandInServer.STAMINA_RECOVER_CYCLE);
            Stamina = Math.Min(MaxStamina, Stamina + recovered);
            StaminaRecoverStart = Stamina >= MaxStamina ? now : StaminaRecoverStart.AddSeconds(recovered * (double)StandInServer.STAMINA_RECOVER_CYCLE);
            return Stamina;
        }
    }
}
