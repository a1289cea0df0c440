// The game server stand-in's teams: the teams with every login, and the client's team sync (the
// teams as the client holds them, kept when each one is led by a hero and holds only the player's
// heroes, each once, with an ability it has unlocked).
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_INVALID_TEAM = 301;

        [AddsToLogin]
        private void AddTeams(Request request)
        {
            Player p = request.Player;
            var teams = new ReplyTeamSchema { MainTeam = p.MainTeam, TeamNumber = p.Teams.Count };
            teams.TeamList.AddRange(p.Teams);
            request.Add(PacketIDType.REPLY_TEAM_INFO, teams);
        }

        /// <summary>The client reads nothing back: a sync that stands gets an empty reply.</summary>
        [Handles(769)]
        private void SyncTeam(Request request)
        {
            TeamCollectionSchema sync = request.Read<TeamCollectionSchema>();
            Player p = request.Player;
            if (sync.MainTeam < 0 || sync.MainTeam >= sync.TeamList.Count || !sync.TeamList.All(t => IsValidTeam(p, t)))
            {
                request.Error(ERROR_INVALID_TEAM, "Invalid team");
                return;
            }
            p.Teams = new List<TeamSchema>(sync.TeamList);
            p.MainTeam = sync.MainTeam;
        }

        private static bool IsValidTeam(Player p, TeamSchema team)
        {
            List<TeamMemberSchema> members = team.MemberList.Where(m => m.GUID != 0).ToList();
            return team.MemberList.Count > 0 && team.MemberList[0].GUID != 0
                && members.Select(m => m.GUID).Distinct().Count() == members.Count
                && members.All(m => UnitType(p.FindItem(m.GUID)) == HERO && m.UsedAbilityIndex >= 0 && m.UsedAbilityIndex <= p.FindItem(m.GUID).UnlockSkillNumber);
        }

    }
}
