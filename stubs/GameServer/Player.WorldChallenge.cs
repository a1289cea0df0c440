// The game server stand-in's world challenge state of one player: the points earned in each
// challenge act and the two levels the act offers it now, by the act's id ("land-faction-act").
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        public readonly Dictionary<string, uint> ChallengePoints = new Dictionary<string, uint>();
        public readonly Dictionary<string, uint[]> ChallengeLevels = new Dictionary<string, uint[]>();
    }
}
