// The game server stand-in's world challenge: an act's two levels of the moment with the player's
// rank, points and the world's points; the act's rank list of every player with points.
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_NO_CHALLENGE_ACT = 2560;
        /// <summary>The most players a rank list gives.</summary>
        public const int RANK_LIST_SIZE = 100;

        /// <summary>The level pair is drawn from the act's levels the first time, and again when
        /// the client asks for an update.</summary>
        [Handles(2561)]
        private void WorldChallengeLevel(Request request)
        {
            var data = request.Read<RequestWorldChallengeLevelSchema>();
            LevelFlowContent.LevelAct act = ChallengeAct(request, data.ID);
            if (act == null) return;
            Player p = request.Player;
            if (data.UpdateLevel || !p.ChallengeLevels.ContainsKey(data.ID))
                p.ChallengeLevels[data.ID] = act.levels.Select(l => (uint)l.id).OrderBy(_ => m_Random.Next()).Take(2).OrderBy(id => id).ToArray();
            uint[] levels = p.ChallengeLevels[data.ID];
            request.Add(PacketIDType.REPLY_WORLD_CHALLENGE_LEVEL, new ReplyWorldChallengeLevelSchema { Level1ID = levels[0], Level2ID = levels[1] });
            AddPersonalRank(request, data.ID);
        }

        [Handles(2562)]
        private void WorldChallengeRank(Request request)
        {
            string actID = request.Read<RequestWorldChallengeRankSchema>().ID;
            if (ChallengeAct(request, actID) == null) return;
            var ranks = new ReplyWorldChallengeTotalRankSchema();
            foreach (Player p in Ranked(actID).Take(RANK_LIST_SIZE))
            {
                BagItemSchema leader = p.Leader;
                ranks.RankList.Add(new WorldChallengeRankSchema
                {
                    Rank = (uint)ranks.RankList.Count + 1,
                    Point = p.ChallengePoints[actID],
                    Name = p.Name,
                    LeaderItemID = leader != null ? leader.ItemID : 0,
                    LeaderLevel = leader != null ? (uint)leader.Level : 0,
                });
            }
            request.Add(PacketIDType.REPLY_WORLD_CHALLENGE_RANK, ranks);
            AddPersonalRank(request, actID);
        }

        /// <summary>Rank 0 is a player without points, who is not ranked.</summary>
        private void AddPersonalRank(Request request, string actID)
        {
            List<Player> ranked = Ranked(actID);
            request.Add(PacketIDType.REPLY_WORLD_CHALLENGE_PERSONAL_RANK, new ReplyWorldChallengePersonalRankSchema
            {
                PlayerRank = (uint)(ranked.IndexOf(request.Player) + 1),
                PlayerPoint = request.Player.ChallengePoints.TryGetValue(actID, out uint points) ? points : 0,
                WorldPoint = (uint)ranked.Sum(p => p.ChallengePoints[actID]),
            });
        }

        private List<Player> Ranked(string actID)
        {
            return m_Players.Values.Where(p => p.ChallengePoints.TryGetValue(actID, out uint points) && points > 0)
                .OrderByDescending(p => p.ChallengePoints[actID]).ToList();
        }

        /// <summary>The challenge act of that id ("land-faction-act"), or null with the error sent.</summary>
        private static LevelFlowContent.LevelAct ChallengeAct(Request request, string actID)
        {
            int[] ids = (actID ?? "").Split('-').Select(s => int.TryParse(s, out int id) ? id : -1).ToArray();
            LevelFlowContent.LevelAct act = ids.Length != 3 ? null : Content.Get<LevelFlowContent>(1, ContentType.CONTENT_LEVEL_FLOW)
                .lands.Find(l => l.id == ids[0])?.factions.Find(f => f.id == ids[1])?.acts.Find(a => a.id == ids[2]);
            if (act == null || act.type != (int)LevelFlowAct.ActType.CHALLENGE || act.levels.Count < 2)
            {
                request.Error(ERROR_NO_CHALLENGE_ACT, "No world challenge act " + actID);
                return null;
            }
            return act;
        }
    }
}
