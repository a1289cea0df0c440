// The game server stand-in's bag: the whole bag with every login, and the reply packets any area
// sends when it changes the bag (currencies, crystal, units added or removed).
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        [AddsToLogin]
        private void AddBag(Request request)
        {
            Player p = request.Player;
            var bag = new ReplyBagSchema { Gold = p.Gold, Soul = p.Soul, Crystal = p.Crystal, Size = p.BagSize };
            bag.ItemList.AddRange(p.Items);
            request.Add(PacketIDType.REPLY_BAG, bag);
        }

        /// <summary>The player's gold, soul and crystal as they now stand.</summary>
        public static void AddCurrencies(Request request)
        {
            Player p = request.Player;
            request.Add(PacketIDType.REPLY_BAG_CURRENCY, new ReplyBagCurrencySchema { Gold = p.Gold, Soul = p.Soul });
            request.Add(PacketIDType.REPLY_BAG_CRYSTAL, new ReplyBagCrystalSchema { Crystal = p.Crystal });
        }

        /// <summary>New units of these content ids put in the bag, and the reply that adds them.</summary>
        public static List<BagItemSchema> AddItems(Request request, params uint[] itemIDs)
        {
            var added = new ReplyBagAddItemsSchema();
            foreach (uint id in itemIDs) added.ItemList.Add(request.Player.NewItem(id));
            request.Add(PacketIDType.REPLY_BAG_ADD_ITEMS, added);
            return added.ItemList;
        }

        /// <summary>These units taken out of the bag, and the reply that removes them.</summary>
        public static void RemoveItems(Request request, IEnumerable<ulong> guids)
        {
            var removed = new ReplyBagRemoveItemsSchema();
            foreach (ulong guid in guids)
                if (request.Player.Items.RemoveAll(i => i.GUID == guid) > 0) removed.GUIDList.Add(guid);
            request.Add(PacketIDType.REPLY_BAG_REMOVE_ITEMS, removed);
        }
    }
}
