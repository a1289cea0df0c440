/*
 * Wraps one card in a bag grid: a hero, material or equipment entry, or an entry such as currency
 * that carries an amount. Most properties read the first non-null of hero, material and equipment
 * info. When all three are null they fall back to zero, an empty string, false or null. CompareTo
 * gives the bag order: clean items first, then FIRST cards, then the rest by kind and by the key
 * in this card's SortType, with empty cards last.
 */
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
	public class UICardItem : IComparable<UICardItem>
	{
		public enum CardItemType : int
		{
			NONE = 0,
			Hero,
			Material,
			Equipment,
			CleanItem,
			EmptyBlock,
			Gold,
			Soul,
			Crystal,
		}

		public CardItemType Type = CardItemType.NONE;

		public HeroInfo HeroInfo
		{
			get;
			set;
		}

		public MaterialInfo MatInfo
		{
			get;
			set;
		}

		public EquipmentInfo EquipInfo
		{
			get;
			set;
		}

		private UnitInfo UnitInfo
		{
			get
			{
				// Priority order is hero, material, equipment; with none set, the card counts as
				// empty.
				if (HeroInfo != null)
				{
					return HeroInfo;
				}

				if (MatInfo != null)
				{
					return MatInfo;
				}

				if (EquipInfo != null)
				{
					return EquipInfo;
				}

				return null;
			}
		}

		public bool IsEmptyItem
		{
			get
			{
				return null == UnitInfo;
			}
		}

		private BagUI.SortType m_SortType;
		public BagUI.SortType SortType
		{
			get
			{
				return m_SortType;
			}
			set
			{
				// While not FIRST, an empty card stores the enum's zero value whatever is asked,
				// e.g. SORT_BY_LEVEL stores 0. Once the value is FIRST, any new value is taken,
				// and FIRST itself is always taken.
				if (m_SortType != BagUI.SortType.FIRST)
				{
					m_SortType = IsEmptyItem ? 0 : value;
				}
				else
				{
					m_SortType = value;
				}

				if (value == BagUI.SortType.FIRST)
				{
					m_SortType = value;
				}
			}
		}

		public bool IsHero
		{
			get { return HeroInfo != null; }
		}

		public bool IsEquipment
		{
			get { return null != EquipInfo; }
		}

		public uint ItemID
		{
			get { return UnitInfo != null ? UnitInfo.ItemID : 0; }
		}

		public int RequiredPowerUpGold
		{
			get { return UnitInfo != null ? UnitInfo.RequiredPowerUpGold : 0; }
		}

		public ulong GUID
		{
			get { return UnitInfo != null ? UnitInfo.GUID : 0u; }
		}

		public string Name
		{
			get { return UnitInfo != null ? UnitInfo.Name : string.Empty; }
		}

		public int Level
		{
			get { return UnitInfo != null ? UnitInfo.Level : 0; }
		}

		public int MaxLevel
		{
			get { return HeroInfo != null ? HeroInfo.MaxLevel : MatInfo != null ? MatInfo.MaxLevel : 0; }
		}

		public uint Experience
		{
			get { return UnitInfo != null ? UnitInfo.CurrentExperience : 0; }
		}

		public int Rarity
		{
			get { return UnitInfo != null ? UnitInfo.Rarity : 0; }
		}

		public string Image
		{
			get { return UnitInfo != null ? UnitInfo.Image : string.Empty; }
		}

		public string SkeletonData
		{
			get { return UnitInfo != null ? UnitInfo.SkeletonData : string.Empty; }
		}

		public int Cost
		{
			get { return HeroInfo != null ? HeroInfo.Cost : 0; }
		}

		public float HP
		{
			get { return HeroInfo != null ? HeroInfo.HP : 0; }
		}

		public float Power
		{
			get { return HeroInfo != null ? HeroInfo.AllyPower : 0f; }
		}

		public HeroInfo.ClassType ClassTypeObject
		{
			// Cards that are neither hero nor material report the item class.
			get { return HeroInfo != null ? HeroInfo.ClassTypeObject : MatInfo != null ? MatInfo.ClassTypeObject : HeroInfo.ClassType.CLASS_TYPE_ITEM; }
		}

		public HeroInfo.WeaponType WeaponTypeObject
		{
			// Only heroes have their own weapon; every other card reports sword.
			get { return HeroInfo != null ? HeroInfo.WeaponTypeObject : MatInfo != null ? HeroInfo.WeaponType.WEAPON_TYPE_SWORD : HeroInfo.WeaponType.WEAPON_TYPE_SWORD; }
		}

		public HeroActiveSkillInfo ActiveSkillInfoObject
		{
			get { return HeroInfo != null ? HeroInfo.ActiveSkillInfoObject : null; }
		}

		public System.Collections.Generic.List<HeroAbilityInfo> AbilityList
		{
			get { return HeroInfo != null ? HeroInfo.AbilityList : null; }
		}

		public bool IsLock
		{
			get { return UnitInfo != null ? UnitInfo.IsLock : false; }
		}

		public bool IsNew
		{
			get { return UnitInfo != null ? UnitInfo.IsNew : false; }
		}

		public bool IsInTeam
		{
			get { return HeroInfo != null ? HeroInfo.IsInTeam : false; }
		}

		public bool IsEquipped
		{
			get { return EquipInfo != null ? (EquipInfo.Owner != null) : false; }
		}

		public bool IsSellable
		{
			get
			{
				// Sellable when neither the in-team nor the locked status is set; empty cards are
				// not sellable.
				return UnitInfo != null
					? !(UnitInfo.CheckStatus(GalriVo.Inverse.UnitInfo.Status.IsInTeam) || UnitInfo.CheckStatus(GalriVo.Inverse.UnitInfo.Status.IsLocked))
					: false;
			}
		}

		public int GiveExp
		{
			get { return (HeroInfo != null) ? HeroInfo.GiveExp : ((MatInfo != null) ? MatInfo.GiveExp : 0); }
		}

		public int SellCoin
		{
			get { return UnitInfo != null ? UnitInfo.SellCoin : 0; }
		}

		public int SellSoul
		{
			get { return (HeroInfo != null) ? HeroInfo.SellSoul : ((MatInfo != null) ? MatInfo.SellSoul : 0); }
		}

		public int MixValue
		{
			get { return (HeroInfo != null) ? HeroInfo.MixValue : ((MatInfo != null) ? MatInfo.MixValue : 0); }
		}

		public int Amount
		{
			get {return m_Amount;}
			set
			{
				// Only currency cards keep an amount, so set Type before Amount; any other type
				// stores 0.
				switch (Type)
				{
					case CardItemType.Gold:
					case CardItemType.Soul:
					case CardItemType.Crystal:
						m_Amount = value;
						break;
					default:
						m_Amount = 0;
						break;
				}
			}
		}
		private int m_Amount = 0;

		private int Compare<T>(T a, T b) where T : IComparable
		{
			// The arguments are swapped so larger values come first: Compare(10, 5) is
			// 5.CompareTo(10), which is -1, putting the level 10 card ahead.
			return b.CompareTo(a);
		}

		public int CompareTo(UICardItem rhs)
		{
			// default is small pushed in front
			int firstSmaller = 0;

			// Clean items go before everything and FIRST cards next; cards whose SortType is zero,
			// such as empty ones, go last.
			if (Type == CardItemType.CleanItem)
			{
				return rhs.Type == CardItemType.CleanItem ? 0 : -1;
			}
			else if (rhs.Type == CardItemType.CleanItem)
			{
				return 1;
			}

			// return what's critical
			if (SortType == BagUI.SortType.FIRST)
			{
				return rhs.SortType == BagUI.SortType.FIRST ? 0 : -1;
			}
			else if (rhs.SortType == BagUI.SortType.FIRST)
			{
				return 1;
			}
			else if (SortType == 0)
			{
				return rhs.SortType == 0 ? 0 : 1;
			}
			else if (rhs.SortType == 0)
			{
				return -1;
			}

			// Kind order is heroes, then other cards, then equipment.
			if (IsHero && !rhs.IsHero)
			{
				firstSmaller = -1;
			}
			else if (!IsHero && rhs.IsHero)
			{
				firstSmaller = 1;
			}

			if (IsEquipment && !rhs.IsEquipment)
			{
				firstSmaller = 1;
			}
			else if (!IsEquipment && rhs.IsEquipment)
			{
				firstSmaller = -1;
			}

			// Cards of the same kind compare by this card's SortType key, largest first, with
			// rarity as the tie-break. Rarity mode falls back to level, then to class in ascending
			// enum order.
			if (firstSmaller == 0 && rhs != null)
			{
				switch (SortType)
				{
					case BagUI.SortType.SORT_BY_COST:
					    firstSmaller = Compare(Cost, rhs.Cost);
						break;
					case BagUI.SortType.SORT_BY_EXP:
						firstSmaller = Compare(Experience, rhs.Experience);
						break;
					case BagUI.SortType.SORT_BY_HP:
						firstSmaller = Compare(HP, rhs.HP);
						break;
					case BagUI.SortType.SORT_BY_LEVEL:
						firstSmaller = Compare(Level, rhs.Level);
						break;
					case BagUI.SortType.SORT_BY_POWER:
						firstSmaller = Compare(Power, rhs.Power);
						break;
					case BagUI.SortType.SORT_BY_RARITY:
						firstSmaller = Compare(Rarity, rhs.Rarity);

						if (firstSmaller == 0)
						{
							firstSmaller = Compare(Level, rhs.Level);
						}

						if (firstSmaller == 0)
						{
							firstSmaller = -Compare(ClassTypeObject, rhs.ClassTypeObject);
						}
						break;
					case BagUI.SortType.SORT_BY_CLASS:
						firstSmaller = -Compare(ClassTypeObject, rhs.ClassTypeObject);
						break;
					case BagUI.SortType.SORT_BY_WEAPON:
						firstSmaller = -Compare(WeaponTypeObject, rhs.WeaponTypeObject);
						break;
					case BagUI.SortType.NONE:
						// NONE puts this card after rhs and skips the rarity tie-break.
						firstSmaller = 1;
						break;
					case BagUI.SortType.FIRST:
						return -1;
				}

				if (firstSmaller == 0 && SortType != BagUI.SortType.SORT_BY_RARITY)
				{
					firstSmaller = Compare(Rarity, rhs.Rarity);
				}
			}

			if (rhs.SortType == 0)
			{
				firstSmaller = -1;
			}
			else if (firstSmaller == 0)
			{
				// The last tie-break is the name, in ascending order.
				firstSmaller = Name.CompareTo(rhs.Name);
			}

			return firstSmaller;
		}
	}
}
