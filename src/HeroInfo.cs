/*
 * Describes one owned hero by wrapping its UnitContent and level property with equipment-adjusted
 * stats. InitItemData resolves the weapon, faction and class names and builds one HeroAbilityInfo
 * per skill-match entry. Many stat getters run the base value through
 * EquipmentSystem.ApplyEquipBuffDebuff with the current EquipmentInfoObject, so they reflect
 * whatever is equipped at read time. DoEquip moves an item between heroes, keeps Owner and
 * EquipmentGUID in step, and then has every ability and the team skill recompute their
 * equipment-dependent numbers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class HeroInfo : UnitInfo
	{
		/// <summary>
		/// Values match unitClassID, which InitItemData casts straight to this enum.
		/// </summary>
		public enum ClassType
		{
			CLASS_TYPE_FIGHTER 		= 1, // 戰士
			CLASS_TYPE_WIZARD 		= 2, // 魔法師
			CLASS_TYPE_ASSASSIN 	= 3, // 刺客
			CLASS_TYPE_SUPPORT 		= 4, // 輔助
			CLASS_TYPE_RANGER 		= 5, // 神射手
			CLASS_TYPE_ITEM 		= 6, // 道具類
			CLASS_TYPE_EQUIPMENT 	= 7, // 裝備類
		}
		
		/// <summary>
		/// Values match unitWeaponID, which InitItemData casts straight to this enum.
		/// </summary>
		public enum WeaponType
		{
			WEAPON_TYPE_CLAW  = 1, //爪
			WEAPON_TYPE_SWORD = 2, // 劍
			WEAPON_TYPE_BOW   = 3, // 弓
			WEAPON_TYPE_WIND  = 4, // 風
			WEAPON_TYPE_ICE   = 5, // 冰
			WEAPON_TYPE_FIRE  = 6, // 火
			WEAPON_TYPE_SPEAR = 7, // 矛
			WEAPON_TYPE_MELEE = 8, // 鈍器
			WEAPON_TYPE_GUN   = 9, // 槍
		}

		/// <summary>
		/// Values of Rarity (the unit's rank). They share the rank-frame switch with the equipment
		/// grades, which come after them.
		/// </summary>
		public enum RarityType
		{
			RARITY_TYPE_ONE   = 1,
			RARITY_TYPE_TWO   = 2,
			RARITY_TYPE_THREE = 3,
		}

		public ulong SerialID = 0;
		public ulong EquipmentGUID = 0;
		public ClassType ClassTypeObject = ClassType.CLASS_TYPE_ITEM;
		public WeaponType WeaponTypeObject = WeaponType.WEAPON_TYPE_CLAW;
		public string Class = null;
		public string Weapon = null;
		public string Faction = null;
		public List<HeroAbilityInfo> AbilityList = new List<HeroAbilityInfo>();
		private HeroActiveSkillInfo m_ActiveSkillInfoObject = null;
		private int m_Level = 1;
		public int UnlockAbilityIndex = 0;
		/// <summary>
		/// Damage multiplier used by Critical when a roll succeeds.
		/// </summary>
		private static float m_DefaultCritical = 1.5f;

		public override string Name 
		{
			get 
			{
				return UnitContent!=null?ContentLocaleTable.GetUnitName(UnitContent.baseContent.id):string.Empty;
			}
		}			
		public int Cost
		{
			get 
			{
				return UnitContent!=null?UnitContent.cost:0;
			}
		}
		public float Scale
		{
			get 
			{
				// The content scale is stored in hundredths, so 150 gives 1.5. Unlike its
				// neighbours, this getter does not check UnitContent for null.
				return UnitContent.spineAllyScale * 0.01f;
			}
		}
		public override int Level 
		{
			get
			{
				return m_Level;
			}
			set
			{
				m_Level = value;
				// The level is always stored. The property is refreshed only for levels inside the
				// content's table (1 to unitPropertyData.Count), so a level outside that range
				// keeps the previous property.
				if (UnitContent != null && m_Level > 0 && m_Level <= UnitContent.unitPropertyData.Count)
					m_Property = ContentManager.Instance.GetUnitLevelProperty(UnitContent, Level);
			}
		}
		public int HP 
		{
			get 
			{
				// Base HP has a floor of 1, both without a property and when allyHP is 0 or
				// negative. Equipment is then applied to that value.
				int HPApplied = Property != null? (Property.allyHP>0?Property.allyHP:1):1;
				
				// Hotfix: this might happned while object is not really inited
				HPDataField data = (HPDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new HPDataField(UnitContent, HPApplied), EquipmentInfoObject);
				return data.Value;
			}	
		}
		
		public int Power
		{
			get
			{
				return Property != null? Property.allyPower : 0;
			}
		}
		
		public int EquipmentPower
		{
			get
			{
				// Starts from 0, so the result is only the equipment's contribution, which
				// AllyPower adds to the base. The rate getters below use the same pattern.
				PowerDataField data = (PowerDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new PowerDataField(UnitContent, 0), EquipmentInfoObject);
				return data.Value;
			}
		}

		public float CriticalRate
		{
			get
			{
				CriticalRateDataField data = (CriticalRateDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new CriticalRateDataField(UnitContent, 0), EquipmentInfoObject);
				return data.Value;
			}
		}
		public float ResetWaitingGemRate
		{
			get
			{
				WaitingGemDataField data = (WaitingGemDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new WaitingGemDataField(UnitContent, 0), EquipmentInfoObject);
				return data.Value;
			}
		}
		public float CoinDropRate
		{
			get
			{
				CoinDropRateDataField data = (CoinDropRateDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new CoinDropRateDataField(UnitContent, 0), EquipmentInfoObject);
				return data.Value;
			}
		}
		
		public float ExperienceRate
		{
			get
			{
				ExperienceRateDataField data = (ExperienceRateDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new ExperienceRateDataField(UnitContent, 0), EquipmentInfoObject);
				return data.Value;
			}
		}
		
		public float Critical
		{
			get
			{
				// Every read rolls again.
				if (CriticalRate == 0)
					return 1;
				else
				{
					// Random.Range with ints excludes 100, so the roll is 0 to 99. A CriticalRate
					// of 0.25 succeeds on rolls 0 to 24, which is 25 times in 100.
					if (Random.Range(0, 100) < CriticalRate * 100)
						return m_DefaultCritical;
				}
				return 1;
			}
		}
		
		public int DuplicatedSellSoul
		{
			get
			{
				if (Property != null)
				{
					ConfigContent content = ContentManager.Instance.GetConfigContent();
					// Rounds down. For example, SellSoul 105 at duplicateRate 0.5 gives 52.5,
					// which floors to 52.
					return Mathf.RoundToInt(Mathf.Floor(SellSoul * content.duplicateRate)); 
				}
				return 0;
			}
		}
		
		public HeroAbilityInfo AbilityInfo
		{
			get
			{
				return GetAbilityInfoByIndex(UnlockAbilityIndex);
			}
		}
		
		public float AllyPower
		{
			get 
			{ 
				// Clamp with both bounds on the same sum only raises it to a minimum of 1. Power
				// 10 with equipment -15 gives 1. Without a property, the raw equipment value is
				// returned unclamped.
				return Property!=null?(Mathf.Clamp(Property.allyPower + EquipmentPower, 1, Property.allyPower + EquipmentPower)):EquipmentPower; 
			}
		}
		
		public float EnemyPower 
		{ 
			get 
			{
				return Property!=null?Property.enemyPower:0; 
			}
		}
		
		public int ATB
		{
			get
			{
				return Property!=null?Property.atb:1;
			}
		}
		
		public int Defend
		{
			get
			{
				return Property!=null?Property.defend:0;
			}
		}
		
		public int HitRecvValue
		{
			get
			{
				return Property!=null?Property.hitRecvValue:0;
			}
		}
		
		public int HitStunTime
		{
			get
			{
				return Property!=null?Property.hitStunTime:0;
			}
		}
		
		public int KnockDwonReducePercentAttack
		{
			get
			{
				return Property!=null?Property.knockDwonReducePercentAttack:0;
			}
		}
		
		public int MaxLevel
		{
			get
			{
				int levelLimit = 0;
				foreach(ConfigContent.UnitRankProperty unitRank in ContentManager.Instance.ConfigContent.unitRankList)
				{
					// Without a break, a later entry for the same rank overrides an earlier one.
					if(unitRank.rank == Rarity) levelLimit = unitRank.level;
				}
				// The unlocked ability's GainedLevel raises the cap. For example, a rank cap of 30
				// plus 5 gives 35.
				if(UnlockAbilityIndex < AbilityList.Count) levelLimit += AbilityList[UnlockAbilityIndex].GainedLevel;
				return levelLimit;
			}
		}

		public List<UnitContent.UnitProperty.DropItemProperty> DropItemProperty
		{
			get
			{
				return Property!=null?Property.dropItem:null;
			}
		}
		
		public List<UnitContent.UnitProperty.SkillPoolProperty> SkillPool
		{
			get
			{
				return Property!=null?Property.skillPool:null;
			}
		}
		
		public HeroActiveSkillInfo ActiveSkillInfoObject
		{
			get 
			{ 
				if (m_ActiveSkillInfoObject == null)
				{
					// Built on first read only. It stays null when there is no unit or no team
					// skill, so later reads try again.
					m_ActiveSkillInfoObject = UnitContent!=null?UnitContent.teamSkill!=null?new HeroActiveSkillInfo(UnitContent):null:null;
					if (m_ActiveSkillInfoObject != null)
					{
						m_ActiveSkillInfoObject.SetRequiredActionPoint(UnitContent, EquipmentInfoObject);
					}
				}
				return m_ActiveSkillInfoObject;  
			}
		}
		
		public EquipmentInfo EquipmentInfoObject
		{
			get;
			set;
		}
		
		public string WeaponEffectName
		{
			get
			{
				return UnitContent != null? ContentManager.Instance.GetUnitWeaponEffectName(UnitContent.unitWeaponID) : string.Empty;
			}
		}
		
		public HeroInfo() : base()
		{}
		
		public HeroInfo(BagItemSchema data) : base(data)
		{}
		
		public override void InitData(BagItemSchema data)
		{
			base.InitData(data);
			// Runs after the base initialization, which lets the unlock index and equipment GUID
			// come from the bag data.
			UnlockAbilityIndex = data.UnlockSkillNumber;
			EquipmentGUID = data.EquipmentGUID;
		}
		
		public override void InitItemData(uint ItemID)
		{
			base.InitItemData(ItemID);
			if(UnitContent != null)
			{
				// Each lookup stops at the first matching ID. With no match, Weapon, Faction or
				// Class stay null and the enum keeps its default.
				foreach(ConfigContent.UnitWeaponProperty unitWeapon in ContentManager.Instance.ConfigContent.unitWeaponList)
				{
					if(UnitContent.unitWeaponID == unitWeapon.id)
					{
						Weapon = unitWeapon.name;
						WeaponTypeObject = (WeaponType)UnitContent.unitWeaponID;
						break;
					}
				}
				
				foreach(ConfigContent.UnitFactionProperty unitFaction in ContentManager.Instance.ConfigContent.unitFactionList)
				{
					if(UnitContent.unitFactionID == unitFaction.id) 
					{
						Faction = unitFaction.name;
						break;
					}
				}
				
				foreach(ConfigContent.UnitClassProperty unitClass in ContentManager.Instance.ConfigContent.unitClassList)
				{
					if(UnitContent.unitClassID == unitClass.id) 
					{
						Class = unitClass.name;
						ClassTypeObject = (ClassType)UnitContent.unitClassID;
						break;
					}
				}

				for(int i=0;i<UnitContent.skillMatchData.Count;i++)
				{
					UnitContent.SkillMatchProperty skillProperty = UnitContent.skillMatchData[i];
					HeroAbilityInfo info = new HeroAbilityInfo(UnitContent.unitWeaponID, skillProperty);
					// Overrides the names set by the ability constructor with the unit-specific
					// localized ones, keyed by the skill's position.
					info.Name = ContentLocaleTable.GetUnitMatchSkillName(UnitContent.baseContent.id, i);
					info.Description = ContentLocaleTable.GetUnitMatchSkillDesc(UnitContent.baseContent.id, i);
					AbilityList.Add(info);
				}
			}
			else
			{
				Debug.LogWarning(string.Format("!!!!! Can't find UnitContent item ID: {0}.", ItemID));
			}
		}
		
		public HeroAbilityInfo GetAbilityInfoByIndex(int index)
		{
			if(AbilityList != null && index >= 0 && AbilityList.Count > index)
			{
				return AbilityList[index];
			}
			return null;
		}
		
		public int GetLevelByExperience(int experience)
		{
			ConfigContent.ExpTableProperty expTableProperty = GetExperienceTableProperty();
			if (expTableProperty != null)
			{
				// Returns the first row whose upper bound (totalExp + needExp) exceeds the
				// experience. For rows {0,100} and {100,150}, 120 fails row 0 (100) and passes row
				// 1 (250), giving level 2. Experience past the last row, or a missing table, gives
				// 0.
				for (int i = 0; i < expTableProperty.data.Count; i++)
				{
					if ((expTableProperty.data[i].totalExp + expTableProperty.data[i].needExp) > experience)
					{
						return i + 1;
					}
				}
			}
			return 0;
		}
		
		public void UpdateHeroByLevelAndTotalExperience(int level, int currentExperience)
		{
			Level = level;
			// Setting Level also reloads the level property when the level is in range.
			CurrentExperience = (uint)currentExperience;
		}
		
		public int GetHPByLevel(int level)
		{
			UnitLevelProperty levelProperty = GetPropertyByLevel(level);
			if (levelProperty != null)
			{
				return levelProperty.allyHP;
			}
			return 0;
		}
		
		public float GetPowerByLevel(int level)
		{
			UnitLevelProperty levelProperty = GetPropertyByLevel(level);
			if (levelProperty != null)
			{
				return levelProperty.allyPower;
			}
			return 0;
		}
		
		protected UnitLevelProperty GetPropertyByLevel(int level)
		{
			return ContentManager.Instance.GetUnitLevelProperty(UnitContent, level);
		}
		
		/// <summary>
		/// The item is assigned before the old one is released. An item taken from another hero
		/// leaves that hero with no item and a GUID of 0, and doesn't update its stats. Passing
		/// null unequips this hero.
		/// </summary>
		public void DoEquip(EquipmentInfo equipmentInfo)
		{
			EquipmentInfo original = EquipmentInfoObject;
			EquipmentInfoObject = equipmentInfo;
			if (original != null)
			{
				original.Owner = null;
			}
			if (equipmentInfo != null)
			{
				if (equipmentInfo.Owner != null)
				{
					equipmentInfo.Owner.EquipmentInfoObject = null;
					equipmentInfo.Owner.EquipmentGUID = 0;
				}
				equipmentInfo.Owner = this;
				EquipmentGUID = equipmentInfo.GUID;
			}
			else
			{
				EquipmentGUID = 0;
			}
			ApplyEquipmentProperty();
		}
		
		public void ApplyEquipmentProperty()
		{
			// Equipment is applied to every ability. The team skill is updated only if it already
			// exists, since the lazy getter applies equipment when it builds one.
			foreach(HeroAbilityInfo info in AbilityList)
			{
				info.SetCDTime(UnitContent, EquipmentInfoObject);
				info.SetActionPointGained(UnitContent, EquipmentInfoObject);
			}
			if (m_ActiveSkillInfoObject != null)
			{
				m_ActiveSkillInfoObject.SetRequiredActionPoint(UnitContent, EquipmentInfoObject);
			}
		}
	}
}
