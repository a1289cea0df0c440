/*
 * Builds a unit's team skill from its UnitContent and casts it against the shared action-point
 * pool. The constructor follows the same lookup and per-property BasicSkillInfo steps as the
 * ability class, but reads the TeamSkill effect data and the unit's weapon. Cast sends each basic
 * skill as a console command and then subtracts the required points. SetRequiredActionPoint
 * recomputes that cost from the stored default and the equipped item.
 */
using UnityEngine;
using System.Collections.Generic;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{	
	public class HeroActiveSkillInfo
	{
		public string DefaultName = null;
		public string Name = null;
		public float RequiredActionPoint = 0;
		/// <summary>
		/// Content cost, kept so equipment adjustments always start from it.
		/// </summary>
		protected float m_DefaultRequiredActionPoint = 0;
		public int HitCount = 1;
		public string Description = null;
		public string IconName = null;
		public List<BasicSkillInfo> BasicSkillInfoList = null;
		
		public HeroActiveSkillInfo()
		{
			BasicSkillInfoList = new List<BasicSkillInfo>();
		}
		
		public HeroActiveSkillInfo(UnitContent unitContent)
		{
			// When there is no team skill, BasicSkillInfoList stays null and every other field
			// keeps its default.
			if(unitContent != null && unitContent.teamSkill != null)
			{
				int weaponID = unitContent.unitWeaponID;
				UnitContent.TeamSkillProperty teamSkillProperty = unitContent.teamSkill;
				BasicSkillInfoList = new List<BasicSkillInfo>();
				CustomSkillContent content = ContentManager.Instance.GetCustomSkillContent(teamSkillProperty.id);
				if (content != null && content.baseContent != null)
				{
					DefaultName = string.IsNullOrEmpty(teamSkillProperty.customName)? content.baseContent.name : teamSkillProperty.customName;
					// Name and description are localized by the unit's content ID, not by the
					// skill ID. A custom name affects only DefaultName.
					Name = ContentLocaleTable.GetUnitTeamSkillName(unitContent.baseContent.id);
					Description = ContentLocaleTable.GetUnitTeamSkillDesc(unitContent.baseContent.id);
					IconName = ContentManager.Instance.GetImageName(content.skillImageID);
					m_DefaultRequiredActionPoint = teamSkillProperty.mana;
					RequiredActionPoint = m_DefaultRequiredActionPoint;
					HitCount = content.hitCount;
					
					// One-based skill level becomes a zero-floored index into propertyData. Level
					// 2, for example, reads row 1.
					int skillLevel = Mathf.Max(0, teamSkillProperty.skillLevel - 1);
					foreach (CustomSkillContent.SkillProperty skillProperty in content.skillPropertyData)
					{
						BasicSkillContent.BasicSkillProperty basicSkillProperty = ContentManager.Instance.GetBasickSkillProperty(skillProperty.id);
						SkillEffectOfContent skillEffect = ContentManager.Instance.GetSkillEffect(content.baseContent.id, skillProperty.id);
						BasicSkillInfo info = new BasicSkillInfo();
						// Properties with a missing lookup, or with no row at this level, are left
						// out of the list.
						if(info != null 
						   && basicSkillProperty != null 
						   && skillProperty.propertyData != null
						   && skillProperty.propertyData.Count > skillLevel
						   && skillEffect != null && skillEffect.TeamSkill != null)
						{
							info.SkillPrefabName = basicSkillProperty.command; 
							info.IconName = ContentManager.Instance.GetImageName(content.skillImageID);
							info.BuffType = basicSkillProperty.buffType;
							info.IsBuff =  skillEffect.TeamSkill.BuffMode == (int)SkillEffectOfContent.BuffType.TYPE_BUFF?true:false;
							info.EffectName = skillEffect.TeamSkill.SkillEffectName;
							info.SoundID = skillEffect.TeamSkill.SkillSoundID;
							if (string.IsNullOrEmpty(info.EffectName))
							{
								info.EffectName = ContentManager.Instance.GetUnitWeaponEffectName(weaponID);
								info.SoundID = ContentManager.Instance.GetUnitWeaponSoundID(weaponID);
							}
							info.BuffEffectName = skillEffect.TeamSkill.BuffEffectName;
							info.BuffSoundID = skillEffect.TeamSkill.BuffSoundID;
							string imageName = string.Empty;
							if (skillEffect.TeamSkill.BuffImageID != 0)
							{
								imageName = ContentManager.Instance.GetImageName(skillEffect.TeamSkill.BuffImageID);
							}
							// A zero BuffImageID, or an image name that resolves empty, falls back
							// to the skill icon.
							info.BuffIconName = string.IsNullOrEmpty(imageName)? info.IconName : imageName;
							info.Parameters = new List<string>(skillProperty.propertyData[skillLevel].arguments);
							BasicSkillInfoList.Add(info);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The commands carry "1" where abilities send "2". The cost is paid after all commands are
		/// sent, from HeroTeamComponent.Current. Nothing checks the pool here, so callers must
		/// confirm there are enough points.
		/// </summary>
		public void Cast(int heroIndex)
		{
			foreach(BasicSkillInfo info in BasicSkillInfoList)
			{
				List<string> consoleParameters = new List<string>(info.Parameters);
				consoleParameters.Insert(0, info.ObjectName);
				consoleParameters.Insert(1, heroIndex.ToString());
				consoleParameters.Insert(2, "1"); // Ability type
				GMTool.HandleSingleCommand("HeroCast", consoleParameters.ToArray());
			}
			HeroTeamComponent.Current.CurrentActionPoint -= RequiredActionPoint;
		}
		
		public void SetRequiredActionPoint(UnitContent unitContent, EquipmentInfo equipmentInfo)
		{
			// The cost is reset first, so without a unit or equipment it stays at the content
			// value.
			RequiredActionPoint = m_DefaultRequiredActionPoint;
			if (unitContent != null && equipmentInfo != null)
			{
				ActiveSkillRequiredAPDataField data = (ActiveSkillRequiredAPDataField)EquipmentSystem.Instance.ApplyEquipBuffDebuff(new ActiveSkillRequiredAPDataField(unitContent, m_DefaultRequiredActionPoint), equipmentInfo);
				RequiredActionPoint = data.Value;
			}
		}
	}
}
