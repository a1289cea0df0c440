// The game server stand-in's bag of one player: currencies, size and the units it holds (heroes,
// items and equipment, told apart by their content). A new player starts with the starter heroes
// and the starter items (materials and an equipment).
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        public static readonly uint[] StarterHeroes = { 1, 2, 3 };
        public static readonly uint[] StarterItems = { 101, 101, 102, 201 };

        public uint Gold = 1000;
        public uint Soul = 100;
        public uint Crystal = 10;
        public int BagSize = 50;
        public readonly List<BagItemSchema> Items = new List<BagItemSchema>();
        private ulong m_NextGUID = 1;

        public Player()
        {
            foreach (uint hero in StarterHeroes) NewItem(hero);
            foreach (uint item in StarterItems) NewItem(item);
        }

        /// <summary>A new unit of that content id, level 1, put in the bag.</summary>
        public BagItemSchema NewItem(uint itemID)
        {
            var item = new BagItemSchema { GUID = m_NextGUID++, ItemID = itemID, ItemType = (int)ItemType.Item, Level = 1 };
            Items.Add(item);
            return item;
        }

        public BagItemSchema FindItem(ulong guid)
        {
            return Items.Find(i => i.GUID == guid);
        }
    }
}
