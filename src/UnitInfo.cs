/*
 * Represents one unit owned by the player and derives its display and progression values from game
 * content on demand. Setting ItemID looks up the unit's content and type. Most properties then
 * read from that content, from the experience table row for the current level, or from the level
 * property entry, and they return 0 or an empty string when content is missing. InitData fills a
 * unit from a bag record, and the locked, in-team and new flags live in a bool array indexed by
 * Status.
 */
using System;
using UnityEngine;
using System.Linq;
 
namespace GalriVo.Inverse
{
    public class UnitInfo
    {
        public enum Status
        {
            IsLocked,
            IsInTeam,
            IsNew,

            /// <summary>
            /// Count only sizes m_Status and is not a real status. Passing it to CheckStatus or
            /// SetStatus indexes past the end of the array.
            /// </summary>
            Count
        }

        private bool[] m_Status = new bool[(int)Status.Count];
        protected UnitLevelProperty m_Property;
        /// <summary>
        /// Level for which m_Property was last fetched. Property compares against it to refresh the
        /// cache after a level change.
        /// </summary>
        private int m_CachedPropertyLevel;

        private uint m_ItemID;
        public ulong GUID { get; protected set; }
        public uint ItemID
        {
            get
            {
                return m_ItemID;
            }
            set
            {
                m_ItemID = value;
                // The setter does more than store the id: it reloads the content, type and icon
                // for the new item.
                InitItemData(m_ItemID);
            }
        }
        private string m_Image;
        public string Image
        {
            get
            {
                // Fetched lazily when empty. InitItemData normally fills it already.
                if (string.IsNullOrEmpty(m_Image) && UnitContent != null)
                {
                    m_Image = ContentManager.Instance.GetUnitIconName(UnitContent.baseContent.id);
                }
                return m_Image;
            }
        }
        public UnitContent UnitContent { get; private set; }
        public string UnitType { get; private set; }


        public virtual string Name
        {
            get
            {
                return UnitContent != null ? UnitContent.baseContent.name : string.Empty;
            }
        }
        public uint CurrentExperience { get; set; }
        public uint CurrentLevelExperience
        {
            get
            {
                var expTable = GetExpTableDataByLevel(Level);
                if (expTable != null)
                    return (uint)(CurrentExperience - expTable.totalExp);
                return 0;
            }
        }
        public uint NeedExperience
        {
            get
            {
                var expTable = GetExpTableDataByLevel(Level);
                if (expTable != null)
                    return (uint)(expTable.needExp);
                return 0;
            }
        }
        public string SkeletonData
        {
            get
            {
                if (UnitContent != null)
                {
                    return ContentManager.Instance.GetSpineName(UnitContent.baseContent.id);
                }
                return string.Empty;
            }
        }
        public uint NextLevelExperience
        {
            get
            {
                var expTable = GetExpTableDataByLevel(Level);
                // Experience still needed to level up: needExp 200 plus totalExp 300 minus 350
                // gives 150.
                if (expTable != null)
                    return (uint)(expTable.needExp + expTable.totalExp - CurrentExperience);
                return 0;
            }
        }
        public int Rarity
        {
            get
            {
                return UnitContent != null ? UnitContent.rank : 0;
            }
        }
		public virtual int Level
		{
			get;
			set;
		}

        public bool IsLock
        {
            get
            {
                return CheckStatus(Status.IsLocked);
            }
        }

		public bool IsNew
		{
			get
			{
                return CheckStatus(Status.IsNew);
			}
		}

		public bool IsInTeam
		{
			get
			{
				return CheckStatus(Status.IsInTeam);
			}
		}

		public int RequiredPowerUpGold
		{
			get
			{
				// Level 5 costs 500 gold.
				return Level * 100;
			}
		}

        public float SpineOffsetX
        {
            get
            {
                return UnitContent != null ? UnitContent.spineInfoOffsetX : 0;
            }
        }

        public float SpineOffsetY
        {
            get
            {
                return UnitContent != null ? UnitContent.spineInfoOffsetY : 0;
            }
        }

        public UnitLevelProperty Property
        {
            get
            {
                // Refetches only when nothing is cached or the level has changed, and only for
                // levels 1 through the number of unitPropertyData entries. Outside that range it
                // returns the last cached value, which is null right after InitItemData.
                if ((m_Property == null || m_CachedPropertyLevel != PropertyLevel) && UnitContent != null && PropertyLevel > 0 && PropertyLevel <= UnitContent.unitPropertyData.Count)
                {
                    m_Property = ContentManager.Instance.GetUnitLevelProperty(UnitContent, PropertyLevel);
                    m_CachedPropertyLevel = PropertyLevel;
                }
                return m_Property;
            }
        }

        /// <summary>
        /// Level used to look up property data. It is virtual so a subclass can use a level other
        /// than Level.
        /// </summary>
        public virtual int PropertyLevel
        {
            get
            {
                return Level;
            }
        }

        public int GiveExp
        {
            get
            {
                return Property != null ? Property.giveExp : 0;
            }
        }
        public int SellSoul
        {
            get
            {
                return Property != null ? Property.sellSoul : 0;
            }
        }

        public int SellCoin
        {
            get
            {
                return Property != null ? Property.sellCoin : 0;
            }
        }

        public int MixValue
        {
            get
            {
                return Property != null ? Property.mixValue : 0;
            }
        }

        public bool CheckStatus(Status status)
        {
            return m_Status[(int)status];
        }

        public void SetStatus(Status status, bool enable = true)
        {
            m_Status[(int)status] = enable;
        }

        public UnitInfo() { }
        public UnitInfo(BagItemSchema data)
        {
            InitData(data);
        }

        public virtual void InitItemData(uint ItemID)
        {
            UnitContent = ContentManager.Instance.GetUnitContent((int)ItemID);
            // Cleared so that Property refetches for the new content.
            m_Property = null;
			UnitType = string.Empty;
            if (UnitContent != null)
            {
				UnitType = GetUnitType(UnitContent.unitTypeID);
                m_Image = ContentManager.Instance.GetUnitIconName(UnitContent.baseContent.id);
            }
        }

		/// <summary>
		/// Searches the configured unit types in order and returns the first match's name, or an
		/// empty string if none matches.
		/// </summary>
		public static string GetUnitType(int typeID)
		{
			var typeList = ContentManager.Instance.GetConfigContent().unitTypeList;
			foreach (var type in typeList)
			{
				if (typeID == type.id)
				{

					return type.name; 
				}
			}
			return string.Empty;
		}

		public static bool IsHeroEnemy(UnitContent content)
		{
			// These checks compare configured type names, so they depend on the exact text in the
			// unit type list.
			if (content != null)
				return GetUnitType(content.unitTypeID) == "Hero / Enemy";

			return false;
		}
		public static bool IsItem(UnitContent content)
		{
			if (content != null)
				return GetUnitType(content.unitTypeID) == "Item";

			return false;
		}

        public virtual void InitData(BagItemSchema data)
        {
            GUID = data.GUID;
            // Assigning ItemID runs InitItemData, so content is loaded before the level and
            // experience are set. IsNew is cleared, and IsInTeam keeps its current value.
            ItemID = data.ItemID;
            CurrentExperience = data.Experience;
            Level = data.Level;
            SetStatus(Status.IsLocked, data.Locked);
            SetStatus(Status.IsNew, false);
        }

        protected ConfigContent.ExpTableProperty GetExperienceTableProperty()
        {
            if (UnitContent != null &&
                ContentManager.Instance.ConfigContent != null &&
                ContentManager.Instance.ConfigContent.expTable != null)
            {
                for (int i = 0; i < ContentManager.Instance.ConfigContent.expTable.Count; ++i)
                {
                    // Picks the first experience table whose id matches the unit's expTableID.
                    if (ContentManager.Instance.ConfigContent.expTable[i].id == UnitContent.expTableID)
                    {
                        return ContentManager.Instance.ConfigContent.expTable[i];
                    }
                }
            }
            return null;
        }

        public ConfigContent.ExpTableProperty.DataProperty GetExpTableDataByLevel(int level)
        {
            var expTable = GetExperienceTableProperty();
            if (expTable != null)
            {
                // Levels are 1-based, so level 1 reads row 0. Level 0, or any level past the last
                // row, gives null.
                if (level > 0 && level <= expTable.data.Count)
                {
                    return expTable.data[level - 1];
                }
            }
            return null;
        }

        public bool IsNewToBagCollection()
        {
            // True when the bag collection lacks this unit's base content id, and false when there
            // is no content.
            return UnitContent != null ? !BagSystem.Instance.ContainsInCollection(UnitContent.baseContent.id) : false;
        }
    }
}
