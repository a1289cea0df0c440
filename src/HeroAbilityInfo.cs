/*
 * Builds one hero ability from a weapon ID and a skill-match entry, then runs it or rescales its
 * numbers. The constructor looks up the custom skill content and copies names, cooldown, hit
 * count, gain and gem costs. It then turns each skill property into a BasicSkillInfo for the
 * chosen skill level. Cast replays that list as console commands. SetCDTime and
 * SetActionPointGained recompute the live values from the stored defaults, so equipment changes
 * never compound.
 */
using UnityEngine;
using System.Collections.Generic;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{
	public class HeroAbilityInfo
	{
		public string DefaultName = null;
		public string Name = null;
		public float ActionPointGained = 0;
		/// <summary>
		/// Unmodified values kept apart from the public ones, so each equipment pass starts again
		/// from the content value.
		/// </summary>
		protected float m_DefaultActionPointGained = 0;
		public int HitCount = 1;
		public float CDTime = 0;
		protected float m_DefaultCDTime = 0;
		public string Description = null;
		public string IconName = string.Empty;
		public List<GemComponent.GemType> ConsumedGemList = null;
		public List<int> ConsumedGemIDList = new List<int>();
		public List<BasicSkillInfo> BasicSkillInfoList = null;
		public int UnlockGold;
		public int UnlockSoul;
		public int GainedLevel = 0;

		public HeroAbilityInfo()
		{
			ConsumedGemList = new List<GemComponent.GemType>();
			BasicSkillInfoList = new List<BasicSkillInfo>();
		}
		
		/// <summary>
		/// If the content lookup fails, the ability keeps its defaults and BasicSkillInfoList stays
		/// null. ConsumedGemList is always created.
		/// </summary>
		public HeroAbilityInfo(int weaponID, UnitContent.SkillMatchProperty skillMatchProperty)
		{
			ConsumedGemList = new List<GemComponent.GemType>();
			CustomSkillContent content = ContentManager.Instance.GetCustomSkillContent(skillMatchProperty.id);
			if (content != null && content.baseContent != null)
			{
				BasicSkillInfoList = new List<BasicSkillInfo>();
				// A non-empty custom name wins over both the raw content name and the localized
				// name. A custom description likewise wins over the localized one.
				DefaultName = string.IsNullOrEmpty(skillMatchProperty.customName)? content.baseContent.name : skillMatchProperty.customName;
				Name = string.IsNullOrEmpty(skillMatchProperty.customName)? ContentLocaleTable.GetSkillName(skillMatchProperty.id) : skillMatchProperty.customName;
				Description = string.IsNullOrEmpty(skillMatchProperty.customDesc)? ContentLocaleTable.GetSkillDesc(skillMatchProperty.id) : skillMatchProperty.customDesc;
				IconName = ContentManager.Instance.GetImageName(content.skillImageID);
				m_DefaultCDTime = skillMatchProperty.cooldown;
				CDTime = m_DefaultCDTime;
				HitCount = content.hitCount;
				m_DefaultActionPointGained = content.mana;
				ActionPointGained = m_DefaultActionPointGained;
				UnlockGold = skillMatchProperty.unlockCoin;
				UnlockSoul = skillMatchProperty.unlockSoul;
				GainedLevel = skillMatchProperty.upgradeLevel;
				foreach (int gemID in skillMatchProperty.gems)
				{
					ConsumedGemIDList.Add(gemID);
					// Gem IDs are one-based while GemType is indexed from zero, so gem ID 1
					// becomes GemType value 0. Both lists stay the same length and order.
					ConsumedGemList.Add((GemComponent.GemType)(gemID-1));
				}
				// Turns the one-based skill level into an index into propertyData, with a floor of
				// 0. Level 3 reads index 2, and level 0 or 1 reads index 0.
				int skillLevel = Mathf.Max(0, skillMatchProperty.skillLevel - 1);
				foreach (CustomSkillContent.SkillProperty skillProperty in content.skillPropertyData)
				{
					BasicSkillContent.BasicSkillProperty basicSkillProperty = ContentManager.Instance.GetBasickSkillProperty(skillProperty.id);
					SkillEffectOfContent skillEffect = ContentManager.Instance.GetSkillEffect(content.baseContent.id, skillProperty.id);
					BasicSkillInfo info = new BasicSkillInfo();
					// A property is skipped when any lookup is missing or it has no data row for
					// this level. The list can therefore be shorter than skillPropertyData, or
					// empty.
					if(info != null && basicSkillProperty != null 
					   && skillProperty.propertyData != null && skillProperty.propertyData.Count > skillLevel
					   && skillEffect != null && skillEffect.MatchSkill != null)
					{
						info.SkillPrefabName = basicSkillProperty.command; 
						info.IconName = ContentManager.Instance.GetImageName(content.skillImageID);
						info.BuffType = basicSkillProperty.buffType;
						info.IsBuff =  skillEffect.MatchSkill.BuffMode == (int)SkillEffectOfContent.BuffType.TYPE_BUFF?true:false;
						info.EffectName = skillEffect.MatchSkill.SkillEffectName;
						info.SoundID = skillEffect.MatchSkill.SkillSoundID;
						// A skill without its own effect falls back to the weapon's effect and
						// sound. The skill's sound ID is replaced as well.
						if (string.IsNullOrEmpty(info.EffectName))
						{
							info.EffectName = ContentManager.Instance.GetUnitWeaponEffectName(weaponID);
							info.SoundID = ContentManager.Instance.GetUnitWeaponSoundID(weaponID);
						}
						info.BuffEffectName = skillEffect.MatchSkill.BuffEffectName;
						info.BuffSoundID = skillEffect.MatchSkill.BuffSoundID;
						string imageName = string.Empty;
						// An image ID of 0 means no buff image, so the buff icon falls back to the
						// skill icon.
						if (skillEffect.MatchSkill.BuffImageID != 0)
						{
							imageName = ContentManager.Instance.GetImageName(skillEffect.MatchSkill.BuffImageID);
						}
						info.BuffIconName = string.IsNullOrEmpty(imageName)? info.IconName : imageName;
						// Copies the arguments, so Cast's insertions never touch the content data.
						info.Parameters = new List<string>(skillProperty.propertyData[skillLevel].arguments);
						BasicSkillInfoList.Add(info);
					}
				}
			}
		}
		
		/// <summary>
		/// Each basic skill is sent as a HeroCast command. The arguments are prefixed with the
		/// object name, the hero index and "2".
		/// </summary>
		public void Cast(int heroIndex)
		{
			foreach(BasicSkillInfo info in BasicSkillInfoList)
			{
				List<string> consoleParameters = new List<string>(info.Parameters);
				consoleParameters.Insert(0, info.ObjectName);
				consoleParameters.Insert(1, heroIndex.ToString());
				consoleParameters.Insert(2, "2"); // Ability type
				GMTool.HandleSingleCommand("HeroCast", consoleParameters.ToArray());
			}
		}
		
		public void SetCDTime(UnitContent unitContent, EquipmentInfo equipmentInfo)
		{
			if (unitContent != null)
			{					
				// A cooldown of 0 or less is never modified by equipment and is restored as is.
				// Nothing changes when unitContent is null.
				if (equipmentInfo != null && m_DefaultCDTime > 0)
				{
					AbilityCDDataField data = (AbilityCDDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new AbilityCDDataField(unitContent, m_DefaultCDTime), equipmentInfo);
					CDTime = data.Value;
				}
				else
				{
					CDTime = m_DefaultCDTime;	
				}
			}
		}
		
		public void SetActionPointGained(UnitContent unitContent, EquipmentInfo equipmentInfo)
		{
			if (unitContent != null)
			{
				// With no equipment, the gain returns to its content default. Nothing changes when
				// unitContent is null.
				if (equipmentInfo != null)
				{
					ActionPointDataField data = (ActionPointDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new ActionPointDataField(unitContent, m_DefaultActionPointGained), equipmentInfo);
					ActionPointGained = data.Value;
				}
				else
				{
					ActionPointGained = m_DefaultActionPointGained;
				}
			}
		}
	}
}
