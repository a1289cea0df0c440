/*
 * Runtime form of one monster skill, built from a skill-pool entry that has been normalized into
 * InfoData. The constructor reads the custom skill content. For each basic skill it lists, the
 * constructor combines the basic skill command, the level's argument row and the matching effect,
 * sound and buff visuals into a BasicSkillInfo. Cast replays these through GMTool as "MonsterCast"
 * commands, one per basic skill, in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{
	public class MonsterSkillInfo
	{
		public string Name = string.Empty;
		
		public string Description = string.Empty;
		
		public string IconName = string.Empty;
		
		public float CDTime = 0.0f;
		
		public bool IsShowCastEffect = false;
		
		public bool IsBuff = false;

		public float RandomStartRatio = 0.0f;

		public List<BasicSkillInfo> BasicSkillInfoList;

		public MonsterSkillInfo()
		{
			BasicSkillInfoList = new List<BasicSkillInfo>();
		}

		/// <summary>
		/// A null skillProperty leaves every field at its default, including a null
		/// BasicSkillInfoList. Missing skill content leaves the list empty.
		/// </summary>
		public MonsterSkillInfo(InfoData skillProperty)
		{
			if (null != skillProperty)
			{
				BasicSkillInfoList = new List<BasicSkillInfo>();
				
				CustomSkillContent customSkillContent = ContentManager.Instance.GetCustomSkillContent(skillProperty.skillID);
				
				if (null != customSkillContent && null != customSkillContent.baseContent)
				{
					Name = customSkillContent.baseContent.name;
					Description = customSkillContent.description;
					IconName = ContentManager.Instance.GetImageName(customSkillContent.skillImageID);
					// The skill-pool atb value serves as the cooldown.
					CDTime = skillProperty.atb;
					
					IsBuff = false;
					
					// skillLevel is 1-based: level 3 reads argument row 2, and 0 or below reads
					// row 0.
					int levelPos = Mathf.Max(0, skillProperty.skillLevel - 1);
					
					foreach (var skillPropertyData in customSkillContent.skillPropertyData)
					{
						BasicSkillContent.BasicSkillProperty basicSkillProperty = ContentManager.Instance.GetBasickSkillProperty(skillPropertyData.id);
						SkillEffectOfContent skillEffectOfContent = ContentManager.Instance.GetSkillEffect(customSkillContent.baseContent.id, skillPropertyData.id);
						
						BasicSkillInfo skillInfo = new BasicSkillInfo();
						// A basic skill is kept only when its property, its effect match and an
						// argument row for this level all exist. Otherwise it is skipped, so the
						// list can hold fewer entries than the content lists.
						if (null != skillInfo
							&& null != basicSkillProperty 
							&& null != skillPropertyData.propertyData 
							&& skillPropertyData.propertyData.Count > levelPos 
							&& null != skillEffectOfContent 
							&& null != skillEffectOfContent.MatchSkill)
						{
							skillInfo.SkillPrefabName = basicSkillProperty.command;
							skillInfo.IconName = ContentManager.Instance.GetImageName(customSkillContent.skillImageID);
							skillInfo.BuffType = basicSkillProperty.buffType;
							skillInfo.IsBuff = (1 == skillEffectOfContent.MatchSkill.BuffMode ? true : false);
							
							skillInfo.EffectName = skillEffectOfContent.MatchSkill.SkillEffectName;
							skillInfo.SoundID = skillEffectOfContent.MatchSkill.SkillSoundID;
							
							skillInfo.BuffEffectName = skillEffectOfContent.MatchSkill.BuffEffectName;
							skillInfo.BuffSoundID = skillEffectOfContent.MatchSkill.BuffSoundID;
							
							string buffIcon = string.Empty;
							if (0 != skillEffectOfContent.MatchSkill.BuffImageID)
							{
								buffIcon = ContentManager.Instance.GetImageName(skillEffectOfContent.MatchSkill.BuffImageID);
							}
							// Falls back to the skill icon when BuffImageID is 0 or its image name
							// is empty.
							skillInfo.BuffIconName = string.IsNullOrEmpty(buffIcon) ? skillInfo.IconName : buffIcon;
							
							skillInfo.Parameters = new List<string>(skillPropertyData.propertyData[levelPos].arguments);
							
							BasicSkillInfoList.Add(skillInfo);
						}
					}
				}
			}
		}

		public MonsterSkillInfo(MonsterSkillInfo rhs)
		{
			Name = rhs.Name;
			Description = rhs.Description;
			IconName = rhs.IconName;
			CDTime = rhs.CDTime;
			IsShowCastEffect = rhs.IsShowCastEffect;
			IsBuff = rhs.IsBuff;
			RandomStartRatio = rhs.RandomStartRatio;

			// The copy has its own list, so adding or removing entries leaves the source list
			// unchanged.
			BasicSkillInfoList = new List<BasicSkillInfo>(rhs.BasicSkillInfoList);
		}

		public MonsterSkillInfo Clone()
		{
			return new MonsterSkillInfo(this);
		}

		public void Cast(int monsterIndex)
		{
			foreach (var skillInfo in BasicSkillInfoList)
			{
				// Built as a new list, so the inserts below do not alter the stored Parameters.
				List<string> parameters = new List<string>(skillInfo.Parameters);
				
				parameters.Insert(0, skillInfo.SkillPrefabName);
				// Example: Parameters {"10","2"}, prefab "P" and monsterIndex 3 give the arguments
				// {"P","3","10","2"}.
				parameters.Insert(1, monsterIndex.ToString());
				GMTool.HandleSingleCommand("MonsterCast", parameters.ToArray());
			}
		}

		public void SetupSkillStartRatio(float ratio)
		{
			RandomStartRatio = ratio;
		}

		/// <summary>
		/// Copies the four shared fields from either skill-pool property type, so the constructor
		/// above handles unit pools and level pools alike.
		/// </summary>
		public class InfoData
		{
			public float atb;
			public string message;
			public int skillID;
			public int skillLevel;

			public InfoData(UnitContent.UnitProperty.SkillPoolProperty.SkillProperty skillProperty)
			{
				atb = skillProperty.atb;
				message = skillProperty.message;
				skillID = skillProperty.skillID;
				skillLevel = skillProperty.skillLevel;
			}

			public InfoData(LevelContent.EnemyProperty.SkillPoolProperty.SkillProperty skillProperty)
			{
				atb = skillProperty.atb;
				message = skillProperty.message;
				skillID = skillProperty.skillID;
				skillLevel = skillProperty.skillLevel;
			}
		}
	}
}
