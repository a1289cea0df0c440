// The game server stand-in's teams of one player: each team's six slots (hero GUID, 0 for an empty
// slot, and the chosen ability index) and the main team. A new player's teams hold the starter
// heroes, each team led by another of them.
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        public const int TeamCount = 3;
        public const int TeamSlots = 6;

        public int MainTeam;
        private List<TeamSchema> m_Teams;

        public List<TeamSchema> Teams
        {
            get { return m_Teams ?? (m_Teams = DefaultTeams()); }
            set { m_Teams = value; }
        }

        public bool IsInTeam(ulong guid)
        {
            return guid != 0 && Teams.Any(t => t.MemberList.Any(m => m.GUID == guid));
        }

        private List<TeamSchema> DefaultTeams()
        {
            List<ulong> heroes = Items.Where(i => StarterHeroes.Contains(i.ItemID)).Select(i => i.GUID).Take(StarterHeroes.Length).ToList();
            var teams = new List<TeamSchema>();
            for (int t = 0; t < TeamCount; t++)
            {
                var team = new TeamSchema();
                for (int s = 0; s < TeamSlots; s++)
                    team.MemberList.Add(new TeamMemberSchema { GUID = s < heroes.Count ? heroes[(s + t) % heroes.Count] : 0 });
                teams.Add(team);
            }
            return teams;
        }
    }
}
