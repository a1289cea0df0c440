// The game server stand-in's level requests: entering a level (stamina spent, waves and drops drawn
// from the level content), leaving it won (gold, experience, drops into the bag, level-up, level
// progress and status) and retrying it after a restart; the level status goes with every login.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_NO_SUCH_LEVEL = 517;
        public const int ERROR_NOT_ENOUGH_STAMINA = 518;
        /// <summary>The level left is not the one in play (already left, or never entered).</summary>
        public const int ERROR_LEVEL_ALREADY_PLAYED = 519;

        /// <summary>Stamina is spent and the level's waves and each monster's drops are drawn.</summary>
        [Handles(513)]
        private void EnterLevel(Request request)
        {
            Player p = request.Player;
            string id = request.Read<RequestEnterLevelSchema>().ID;
            LevelFlowContent.LevelDetail detail = FindLevel(id, out _);
            LevelContent level = detail != null ? Content.Get<LevelContent>(detail.id, ContentType.CONTENT_LEVEL) : null;
            if (level == null)
            {
                request.Error(ERROR_NO_SUCH_LEVEL, "No such level " + id);
                return;
            }
            int stamina = detail.isOverrideCost ? detail.stamina : level.difficultList[0].stamina;
            if (p.SettleStamina(DateTime.UtcNow) < stamina)
            {
                request.Error(ERROR_NOT_ENOUGH_STAMINA, "Not enough stamina");
                return;
            }
            p.Stamina -= stamina;

            const int difficulty = 0;
            var entered = new ReplyEnterLevelSchema { ID = id, Difficulty = difficulty + 1, BonusRate = 1f };
            var slots = new List<MonsterDropMapSchema>();
            foreach (LevelContent.WaveListProperty wave in level.waveList)
            {
                LevelContent.PatternProperty pattern = level.patternList.Find(x => x.id == Pick(wave.waveList).id);
                var waveInfo = new WaveInfoSchema { ID = (uint)pattern.id };
                for (int i = 0; i < pattern.waveEnemyList.Count; i++)
                {
                    UnitContent.UnitProperty monster = MonsterProperty(level, pattern.waveEnemyList[i].id, difficulty);
                    entered.Experience += (uint)monster.giveExp;
                    entered.Gold += (uint)monster.giveCoin;
                    var drops = new MonsterDropMapSchema { Index = (uint)i };
                    foreach (LevelContent.DifficultData unused in level.difficultList) drops.DifficultyDropMap.Add(new DifficultyDropMapSchema());
                    waveInfo.MonsterDropMap.Add(drops);
                    slots.Add(drops);
                }
                entered.WaveList.Add(waveInfo);
            }
            for (int d = 0; d < level.difficultList.Count; d++) DrawDrops(level.difficultList[d].normalDropData, slots, d);
            foreach (MonsterDropMapSchema slot in slots) slot.ItemID = slot.DifficultyDropMap[difficulty].ItemID;

            p.EnteredLevel = entered;
            request.Add(PacketIDType.REPLY_LEVEL_INFO, entered);
            AddStamina(request);
        }

        /// <summary>The level in play is won: its gold, experience and drops, and the progress it makes.</summary>
        [Handles(516)]
        private void ExitLevel(Request request)
        {
            Player p = request.Player;
            string id = request.Read<RequestRetryLevelSchema>().ID;
            ReplyEnterLevelSchema entered = p.EnteredLevel;
            if (entered == null || entered.ID != id)
            {
                request.Error(ERROR_LEVEL_ALREADY_PLAYED, "The level " + id + " is not in play");
                return;
            }
            p.EnteredLevel = null;

            int difficulty = Math.Max(0, (int)entered.Difficulty - 1);
            // The drops go into the bag as new units (of level 1, as AddItems makes them).
            AddItems(request, entered.WaveList.SelectMany(w => w.MonsterDropMap)
                .Select(m => m.DifficultyDropMap.ElementAtOrDefault(difficulty)).Where(d => d != null && d.ItemID != 0).Select(d => d.ItemID).ToArray());

            p.Gold += entered.Gold;
            p.Experience += entered.Experience;
            AddCurrencies(request);
            request.Add(PacketIDType.REPLY_LEVEL_REWARD, new ReplyLevelRewardSchema { ID = id, Experience = entered.Experience });

            List<ConfigContent.PlayerProperty> levels = Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG).playerPropertyData;
            int before = p.Level;
            while (p.Level < levels.Count && p.Experience >= levels[p.Level].totalExp) p.Level++;
            if (p.Level != before)
            {
                ConfigContent.PlayerProperty property = levels[p.Level - 1];
                p.MaxStamina = property.stamina;
                p.Cost = property.teamCost;
                p.Stamina = Math.Max(p.SettleStamina(DateTime.UtcNow), p.MaxStamina);
                request.Add(PacketIDType.REPLY_UPDATE_PLAYERLEVEL, new ReplyPlayerLevelUpSchema
                {
                    Level = p.Level, Stamina = p.Stamina, TeamCost = p.Cost, FriendSlot = property.friendSlot,
                });
            }

            p.LevelStatus[id] = true;
            FindLevel(id, out int progress);
            if (progress == p.LevelProgress && progress + 1 < Flow.progress.Count)
            {
                p.LevelProgress++;
                request.Add(PacketIDType.REPLY_LEVEL_UPDATE_LEVELPROGRES, new ReplyLevelProgressUpdateSchema { Progress = p.LevelProgress });
            }
        }

        /// <summary>After a restart: the level in play again, when it is the one asked for.</summary>
        [Handles(514)]
        private void RetryLevel(Request request)
        {
            ReplyEnterLevelSchema entered = request.Player.EnteredLevel;
            bool exists = entered != null && entered.ID == request.Read<RequestRetryLevelSchema>().ID;
            request.Add(PacketIDType.REPLY_RETRY_ENTER_LEVEL, new ReplyRetryEnterLevelSchema { LevelExist = exists, LevelInfo = exists ? entered : null });
        }

        /// <summary>The levels played: those of the progress list as story levels, the others as branches.</summary>
        [AddsToLogin]
        private void AddLevelStatus(Request request)
        {
            var status = new ReplyLevelStatusSchema();
            foreach (KeyValuePair<string, bool> level in request.Player.LevelStatus)
            {
                FindLevel(level.Key, out int progress);
                (progress >= 0 ? status.EventPlayed : status.BranchProgress).Add(new EventPlayedSchema { ID = level.Key, IsClear = level.Value });
            }
            request.Add(PacketIDType.REPLY_LEVEL_STATUS, status);
        }

        private static void AddStamina(Request request)
        {
            request.Add(PacketIDType.NOTIFY_STAMINA_UPDATE, new ReplyUpdateStaminaSchema
            {
                Stamina = request.Player.Stamina,
                StaminaRecoverStartTime = request.Player.StaminaRecoverStart.ToString(TIME_FORMAT, CultureInfo.InvariantCulture),
            });
        }

        private static LevelFlowContent Flow { get { return Content.Get<LevelFlowContent>(1, ContentType.CONTENT_LEVEL_FLOW); } }

        /// <summary>The level of a composed id "land-faction-act-level", and its place in the progress list (-1 when outside it).</summary>
        private static LevelFlowContent.LevelDetail FindLevel(string id, out int progress)
        {
            progress = -1;
            int[] ids = (id ?? "").Split('-').Select(s => int.TryParse(s, out int n) ? n : -1).ToArray();
            if (ids.Length != 4) return null;
            progress = Flow.progress.FindIndex(x => x.landID == ids[0] && x.factionID == ids[1] && x.actID == ids[2] && x.levelID == ids[3]);
            return Flow.lands.Find(x => x.id == ids[0])?.factions.Find(x => x.id == ids[1])?.acts.Find(x => x.id == ids[2])?.levels.Find(x => x.id == ids[3]);
        }

        /// <summary>The unit row of a level's enemy at a difficulty (its level there).</summary>
        private static UnitContent.UnitProperty MonsterProperty(LevelContent level, int enemyID, int difficulty)
        {
            LevelContent.EnemyProperty enemy = level.enemyList.Find(e => e.id == enemyID);
            int unitLevel = enemy.levelData[Math.Min(difficulty, enemy.levelData.Count - 1)].level;
            UnitContent unit = Content.Get<UnitContent>(enemy.linkUnitID, ContentType.CONTENT_UNIT);
            return unit.unitPropertyData[Math.Max(0, Math.Min(unitLevel, unit.unitPropertyData.Count) - 1)];
        }

        /// <summary>One wave of the candidates, by their chances.</summary>
        private LevelContent.WaveListProperty.WaveProperty Pick(List<LevelContent.WaveListProperty.WaveProperty> candidates)
        {
            double roll = m_Random.NextDouble() * candidates.Sum(c => c.chance);
            foreach (var candidate in candidates)
                if ((roll -= candidate.chance) < 0) return candidate;
            return candidates[candidates.Count - 1];
        }

        /// <summary>
        /// Between the data's least and most drops, each from the first group whose chance (percent)
        /// comes up, put on monsters that drop nothing yet at that difficulty.
        /// </summary>
        private void DrawDrops(LevelContent.DifficultData.NormalDropData data, List<MonsterDropMapSchema> slots, int difficulty)
        {
            if (data == null) return;
            int count = m_Random.Next(Math.Max(0, data.minAmount), Math.Max(0, data.maxAmount) + 1);
            for (int n = 0; n < count; n++)
            {
                var free = slots.Where(s => s.DifficultyDropMap[difficulty].ItemID == 0).ToList();
                var group = data.groupList.FirstOrDefault(g => g.itemList.Count > 0 && m_Random.NextDouble() * 100 < g.chance);
                if (free.Count == 0 || group == null) continue;
                var item = group.itemList[m_Random.Next(group.itemList.Count)];
                DifficultyDropMapSchema drop = free[m_Random.Next(free.Count)].DifficultyDropMap[difficulty];
                drop.ItemID = (uint)item.id;
                drop.Level = (uint)m_Random.Next(Math.Max(1, item.minLevel), Math.Max(1, item.maxLevel) + 1);
            }
        }
    }
}
