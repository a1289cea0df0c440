// The game server stand-in's units: selling them, locking them, feeding units to a hero (power-up)
// and unlocking a hero's next ability, each from the player's bag and the unit content: sell values
// and experience from the unit's level row, ability prices from its skill rows.
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_INVALID_ITEM = 401;
        public const int ERROR_NOT_ENOUGH_GOLD = 402;
        public const int ERROR_NOT_ENOUGH_SOUL = 403;
        public const int ERROR_NO_ABILITY_TO_UNLOCK = 404;
        /// <summary>Gold a power-up costs for each unit fed, per level of the hero.</summary>
        public const int POWER_UP_GOLD_PER_LEVEL = 100;
        private const string HERO = "Hero / Enemy", EQUIPMENT = "Equipment";

        /// <summary>Sells the units for their row's gold and soul; a sale with a unit that is not
        /// the player's, or is locked, in a team or worn, fails whole.</summary>
        [Handles(1025)]
        private void SellItems(Request request)
        {
            List<ulong> guids = request.Read<RequestSellItemSchema>().ItemList;
            Player p = request.Player;
            bool success = guids.Count > 0 && guids.Distinct().Count() == guids.Count && guids.All(g => IsFree(p, g));
            request.Add(PacketIDType.REPLY_BAG_SELL_RESULT, new ReplyBagSellResultSchema { Success = success });
            if (!success) return;
            foreach (ulong guid in guids)
            {
                UnitContent.UnitProperty row = Row(p.FindItem(guid));
                p.Gold += (uint)(row != null ? row.sellCoin : 0);
                p.Soul += (uint)(row != null ? row.sellSoul : 0);
            }
            RemoveItems(request, guids);
            AddCurrencies(request);
        }

        [Handles(1026)]
        private void LockItem(Request request)
        {
            RequestItemLockSchema lockItem = request.Read<RequestItemLockSchema>();
            BagItemSchema item = request.Player.FindItem(lockItem.GUID);
            if (item == null)
            {
                request.Error(ERROR_INVALID_ITEM, "No such item");
                return;
            }
            item.Locked = lockItem.Lock;
            request.Add(PacketIDType.REPLY_LOCK_ITEM, new RequestItemLockSchema { GUID = item.GUID, Lock = item.Locked });
        }

        /// <summary>Feeds free units to a hero for level × 100 gold each: their mix values (half as
        /// much again from a unit of the hero's class) become its experience, its level the one that
        /// experience reaches in its table, up to its rank's level limit raised by its ability.</summary>
        [Handles(1027)]
        private void HeroPowerUp(Request request)
        {
            RequestItemPowerUpSchema powerUp = request.Read<RequestItemPowerUpSchema>();
            Player p = request.Player;
            BagItemSchema hero = p.FindItem(powerUp.TargetItem);
            List<ulong> used = powerUp.UseItemList;
            if (UnitType(hero) != HERO || used.Count == 0 || used.Contains(hero.GUID) || used.Distinct().Count() != used.Count || !used.All(g => IsFree(p, g)))
            {
                request.Error(ERROR_INVALID_ITEM, "Invalid power-up");
                return;
            }
            uint gold = (uint)(used.Count * hero.Level * POWER_UP_GOLD_PER_LEVEL);
            if (p.Gold < gold)
            {
                request.Error(ERROR_NOT_ENOUGH_GOLD, "Not enough gold");
                return;
            }
            UnitContent heroUnit = Unit(hero);
            foreach (ulong guid in used)
            {
                BagItemSchema item = p.FindItem(guid);
                UnitContent.UnitProperty row = Row(item);
                int mix = row != null ? row.mixValue : 0;
                hero.Experience += (uint)(Unit(item).unitClassID == heroUnit.unitClassID ? (int)(mix * 1.5f) : mix);
            }
            hero.Level = System.Math.Min(MaxLevel(hero), LevelOf(heroUnit, hero.Experience));
            p.Gold -= gold;
            RemoveItems(request, used);
            AddCurrencies(request);
            request.Add(PacketIDType.REPLY_HERO_POWER_UP, new ReplyItemPowerUpSchema { SuccessType = 1, TotalExp = hero.Experience, Level = hero.Level });
        }

        /// <summary>Unlocks the hero's next ability for the gold and soul of its skill row.</summary>
        [Handles(1028)]
        private void ItemSkillUnlock(Request request)
        {
            Player p = request.Player;
            BagItemSchema hero = p.FindItem(request.Read<RequestItemSkillUnlockSchema>().GUID);
            if (UnitType(hero) != HERO)
            {
                request.Error(ERROR_INVALID_ITEM, "No such hero");
                return;
            }
            List<UnitContent.SkillMatchProperty> skills = Unit(hero).skillMatchData;
            int next = hero.UnlockSkillNumber + 1;
            if (next >= skills.Count)
            {
                request.Error(ERROR_NO_ABILITY_TO_UNLOCK, "No ability left to unlock");
                return;
            }
            if (p.Gold < skills[next].unlockCoin || p.Soul < skills[next].unlockSoul)
            {
                request.Error(p.Gold < skills[next].unlockCoin ? ERROR_NOT_ENOUGH_GOLD : ERROR_NOT_ENOUGH_SOUL, "Not enough gold or soul");
                return;
            }
            p.Gold -= (uint)skills[next].unlockCoin;
            p.Soul -= (uint)skills[next].unlockSoul;
            hero.UnlockSkillNumber = next;
            AddCurrencies(request);
            request.Add(PacketIDType.REPLY_ITEM_SKILL_UNLOCK, new ReplyItemSkillUnlockSchema { GUID = hero.GUID, UnlockSkillNumber = next });
        }

        /// <summary>The player's unit, not locked, in no team and worn by no hero.</summary>
        private static bool IsFree(Player p, ulong guid)
        {
            BagItemSchema item = p.FindItem(guid);
            return item != null && !item.Locked && !p.IsInTeam(guid) && !p.Items.Any(i => i.EquipmentGUID == guid);
        }

        private static UnitContent Unit(BagItemSchema item)
        {
            return item != null ? Content.Get<UnitContent>((int)item.ItemID, ContentType.CONTENT_UNIT) : null;
        }

        private static ConfigContent Config
        {
            get { return Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG); }
        }

        /// <summary>The name of the unit's type in the config ("Hero / Enemy", "Item", "Equipment").</summary>
        private static string UnitType(BagItemSchema item)
        {
            UnitContent unit = Unit(item);
            ConfigContent.UnitTypeProperty type = unit != null ? Config.unitTypeList.Find(t => t.id == unit.unitTypeID) : null;
            return type != null ? type.name : null;
        }

        /// <summary>The row of the unit's level (equipment: its first row), or null past the table.</summary>
        private static UnitContent.UnitProperty Row(BagItemSchema item)
        {
            UnitContent unit = Unit(item);
            int level = UnitType(item) == EQUIPMENT ? 1 : item.Level;
            return unit != null && level > 0 && level <= unit.unitPropertyData.Count ? unit.unitPropertyData[level - 1] : null;
        }

        /// <summary>The first level whose experience span goes past this experience; the table's
        /// last level beyond it.</summary>
        private static int LevelOf(UnitContent unit, uint experience)
        {
            List<ConfigContent.ExpTableProperty.DataProperty> table = Config.expTable.Find(t => t.id == unit.expTableID).data;
            int index = table.FindIndex(d => d.totalExp + d.needExp > experience);
            return index >= 0 ? index + 1 : table.Count;
        }

        private static int MaxLevel(BagItemSchema hero)
        {
            UnitContent unit = Unit(hero);
            ConfigContent.UnitRankProperty rank = Config.unitRankList.LastOrDefault(r => r.rank == unit.rank);
            int level = rank != null ? rank.level : 0;
            return hero.UnlockSkillNumber < unit.skillMatchData.Count ? level + unit.skillMatchData[hero.UnlockSkillNumber].upgradeLevel : level;
        }
    }
}
