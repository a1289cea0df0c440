/*
 * Turns config ids into display text for classes, factions, store items, map parts, levels, units
 * and skills. Each Get…Name or Get…Desc method builds a localization key with its matching …ID
 * method and asks SSLocalization.TryGetString. Only when that lookup fails does it read the raw
 * text from content loaded by ContentManager. If neither source has a match, the method returns
 * whatever TryGetString left in its out parameter. The unit skill getters chain into GetSkillName
 * and GetSkillDesc, so skill text can fall through three levels: a unit-specific key, then unit
 * custom text, then generic skill text.
 */
using UnityEngine;

using System;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	public class ContentLocaleTable
	{
		/// <summary>
		/// The class has no fields to set up, and every lookup is static, so no lookup needs an
		/// instance.
		/// </summary>
		public ContentLocaleTable()
		{
		}
		
		public static string GetClassNameID(int id)
		{
			// Example: id 3 gives the key "CONFIG_CLASS_3_NAME".
			return string.Format("CONFIG_CLASS_{0}_NAME", id);
		}

		public static string GetClassName(int id)
		{
			string text = string.Empty;
			// On a missed key, scans unitClassList and returns the name of the first entry whose
			// id matches; that early return bypasses text entirely.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetClassNameID(id), out text) )
			{
				ConfigContent newContent = ContentManager.Instance.GetConfigContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.unitClassList)
					{
						if(v.id==id)
						{
							return v.name;
						}
					}
				}
			}
			return text;
		}

		public static string GetFactionNameID(int id)
		{
			return string.Format("CONFIG_FACTION_{0}_NAME", id);
		}

		public static string GetFactionName(int id)
		{
			string text = string.Empty;
			// Same key-then-content fallback as GetClassName, scanning unitFactionList instead.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetFactionNameID(id), out text) )
			{
				ConfigContent newContent = ContentManager.Instance.GetConfigContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.unitFactionList)
					{
						if(v.id==id)
						{
							return v.name;
						}
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Linear scan that compares productID against both the iOS and the Google id of each
		/// entry, so one id works for either store. The first match wins, and -1 means no matching
		/// entry or no store content.
		/// </summary>
		private static int GetIAPIndexByProductID(string productID)
		{
			StoreContent newContent = ContentManager.Instance.GetStoreContent();
			if(newContent!=null)
			{
				for(int i=0; i<newContent.iapList.Count; i++ )
				{
					if(newContent.iapList[i].productID.ios==productID || newContent.iapList[i].productID.google==productID)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Uses the same match rule as GetIAPIndexByProductID but returns the entry itself, or null
		/// when nothing matches.
		/// </summary>
		private static StoreIAPData GetIAPDataByID(string productID)
		{
			StoreContent newContent = ContentManager.Instance.GetStoreContent();
			if(newContent!=null)
			{
				for(int i=0; i<newContent.iapList.Count; i++ )
				{
					if(newContent.iapList[i].productID.ios==productID || newContent.iapList[i].productID.google==productID)
					{
						return newContent.iapList[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// IAP keys use the position in iapList rather than the product id, so reordering iapList
		/// changes which translation each product receives.
		/// </summary>
		public static string GetIAPNameIDByIndex(int index)
		{
			return string.Format("STORE_IAP_{0}_NAME", index);
		}

		public static string GetIAPNameIDByProductID(string productID)
		{
			// An unknown product gives index -1, so the key becomes "STORE_IAP_-1_NAME".
			return ContentLocaleTable.GetIAPNameIDByIndex( ContentLocaleTable.GetIAPIndexByProductID(productID) );
		}

		public static string GetIAPName(string productID)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetIAPNameIDByProductID(productID), out text) )
			{
				// The fallback scans iapList a second time by product id; a product with no entry
				// leaves text as TryGetString set it.
				StoreIAPData data = GetIAPDataByID(productID);
				if(data!=null)
				{
					text = data.name;
				}
			}
			return text;
		}

		public static string GetIAPDescIDByIndex(int index)
		{
			return string.Format("STORE_IAP_{0}_DESC", index);
		}

		public static string GetIAPDescIDByProductID(string productID)
		{
			return ContentLocaleTable.GetIAPDescIDByIndex( ContentLocaleTable.GetIAPIndexByProductID(productID) );
		}

		public static string GetIAPDesc(string productID)
		{
			string text = string.Empty;
			// Description counterpart of GetIAPName: same index-based key, and the fallback reads
			// the desc field of the matched entry.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetIAPDescIDByProductID(productID), out text) )
			{
				StoreIAPData data = GetIAPDataByID(productID);
				if(data!=null)
				{
					text = data.desc;
				}
			}
			return text;
		}

		public static string GetGachaNameID(int id)
		{
			return string.Format("STORE_GACHA_{0}_NAME", id);
		}

		public static string GetGachaName(int id)
		{
			string text = string.Empty;
			// Falls back to the name of the first gachaList entry whose id matches.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetGachaNameID(id), out text) )
			{
				StoreContent newContent = ContentManager.Instance.GetStoreContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.gachaList)
					{
						if(v.id==id)
						{
							return v.name;
						}
					}
				}
			}
			return text;
		}

		public static string GetMapNameID(int mapID)
		{
			return string.Format("MAP_{0}_NAME", mapID);
		}

		public static string GetMapName(int mapID)
		{
			string text = string.Empty;
			// Map names fall back to the top-level lands list of the level flow content.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetMapNameID(mapID), out text) )
			{
				LevelFlowContent newContent = ContentManager.Instance.GetLevelFlowContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.lands)
					{
						if(mapID==v.id)
						{
							return v.name;
						}
					}
				}
			}
			return text;
		}

		public static string GetMapFactionNameID(int factionID)
		{
			return string.Format("MAP_FACTION_{0}_NAME", factionID);
		}

		public static string GetMapFactionName(int factionID)
		{
			string text = string.Empty;
			// Faction ids are searched across every land's factions in order. A faction id
			// repeated in two lands resolves to the one in the earlier land.
			if(!SSLocalization.Instance.TryGetString(ContentLocaleTable.GetMapFactionNameID(factionID), out text) )
			{
				LevelFlowContent newContent = ContentManager.Instance.GetLevelFlowContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.lands)
					{
						foreach(var u in v.factions)
						{
							if(factionID==u.id)
							{
								return u.name;
							}
						}
					}
				}
			}
			return text;
		}

		public static string GetMapActNameID(int actID)
		{
			return string.Format("MAP_ACT_{0}_NAME", actID);
		}

		public static string GetMapActName(int actID)
		{
			string text = string.Empty;
			// Acts sit one level deeper, under each land's factions. The nested scan returns the
			// first act with the id, in land order and then faction order.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetMapActNameID(actID), out text) )
			{
				LevelFlowContent newContent = ContentManager.Instance.GetLevelFlowContent();
				if(newContent!=null)
				{
					foreach(var v in newContent.lands)
					{
						foreach(var u in v.factions)
						{
							foreach(var w in u.acts)
							{
								if(actID==w.id)
								{
									return w.name;
								}
							}
						}
					}
				}
			}
			return text;
		}

		public static string GetLevelNameID(int id)
		{
			return string.Format("LEVEL_{0}_NAME", id);
		}

		public static string GetLevelName(int id)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetLevelNameID(id), out text) )
			{
				// Levels and units are fetched directly by id from ContentManager rather than by
				// scanning a list, and their text comes from baseContent.name.
				LevelContent newContent = ContentManager.Instance.GetLevelContent(id);
				if(newContent!=null)
				{
					text = newContent.baseContent.name;
				}
			}
			return text;
		}

		public static string GetUnitNameID(int unitID)
		{
			return string.Format("UNIT_{0}_NAME", unitID);
		}

		public static string GetUnitName(int unitID)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitNameID(unitID), out text) )
			{
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				if(newContent!=null)
				{
					text = newContent.baseContent.name;
				}
			}
			return text;
		}

		public static string GetUnitDescID(int unitID)
		{
			return string.Format("UNIT_{0}_DESC", unitID);
		}

		public static string GetUnitDesc(int unitID)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitDescID(unitID), out text) )
			{
				// The fallback reads the unit's own description field, not baseContent.
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				if(newContent!=null)
				{
					text = newContent.description;
				}
			}
			return text;
		}

		public static string GetUnitTeamSkillNameID(int unitID)
		{
			return string.Format("UNIT_{0}_TEAMSKILL_NAME", unitID);
		}

		public static string GetUnitTeamSkillName(int unitID)
		{
			string text = string.Empty;
			// Resolution order is the unit-specific key, then the teamSkill customName, then
			// GetSkillName on the team skill id. GetSkillName in turn tries a SKILL_ key before
			// reading the skill content.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitTeamSkillNameID(unitID), out text) )
			{
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				// A null or empty customName means the unit reuses the generic skill's name.
				if( string.IsNullOrEmpty(newContent.teamSkill.customName) )
				{
					return GetSkillName(newContent.teamSkill.id);
				}
				return newContent.teamSkill.customName;
			}
			return text;
		}

		public static string GetUnitTeamSkillDescID(int unitID)
		{
			return string.Format("UNIT_{0}_TEAMSKILL_DESC", unitID);
		}

		public static string GetUnitTeamSkillDesc(int unitID)
		{
			string text = string.Empty;
			// Same three-step order as GetUnitTeamSkillName, using customDesc and GetSkillDesc.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitTeamSkillDescID(unitID), out text) )
			{
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				if( string.IsNullOrEmpty(newContent.teamSkill.customDesc) )
				{
					return GetSkillDesc(newContent.teamSkill.id);
				}
				return newContent.teamSkill.customDesc;
			}
			return text;
		}

		public static string GetUnitMatchSkillNameID(int unitID, int skillIndex)
		{
			// Example: unit 12 with skill index 1 gives "UNIT_12_MATCHSKILL_1_NAME".
			return string.Format("UNIT_{0}_MATCHSKILL_{1}_NAME", unitID, skillIndex);
		}

		public static string GetUnitMatchSkillName(int unitID, int skillIndex)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitMatchSkillNameID(unitID, skillIndex), out text) )
			{
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				// An index at or past the end of skillMatchData skips the fallback. For example,
				// index 2 with two entries returns text as left by the failed lookup.
				if( skillIndex < newContent.skillMatchData.Count )
				{
					if( string.IsNullOrEmpty(newContent.skillMatchData[skillIndex].customName) )
					{
						return GetSkillName(newContent.skillMatchData[skillIndex].id);
					}
					return newContent.skillMatchData[skillIndex].customName;
				}
			}
			return text;
		}

		public static string GetUnitMatchSkillDescID(int unitID, int skillIndex)
		{
			return string.Format("UNIT_{0}_MATCHSKILL_{1}_DESC", unitID, skillIndex);
		}

		public static string GetUnitMatchSkillDesc(int unitID, int skillIndex)
		{
			string text = string.Empty;
			// Mirrors GetUnitMatchSkillName, using customDesc and GetSkillDesc.
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetUnitMatchSkillDescID(unitID, skillIndex), out text) )
			{
				UnitContent newContent = ContentManager.Instance.GetUnitContent(unitID);
				if( skillIndex < newContent.skillMatchData.Count )
				{
					if( string.IsNullOrEmpty(newContent.skillMatchData[skillIndex].customDesc) )
					{
						return GetSkillDesc(newContent.skillMatchData[skillIndex].id);
					}
					return newContent.skillMatchData[skillIndex].customDesc;
				}
			}
			return text;
		}

		public static string GetUniSkillMessageID(int unitID, int level, int poolIndex, int skillIndex)
		{
			// Example: unit 5, level 2, pool 0, skill 1 gives "UNIT_5_SKILLPOOL_2_0_1_MESSAGE".
			return string.Format("UNIT_{0}_SKILLPOOL_{1}_{2}_{3}_MESSAGE", unitID, level, poolIndex, skillIndex);
		}

		public static string GetUniSkillMessage(int unitID, int level, int poolIndex, int skillIndex)
		{
			// Unlike the other getters, this one has no content fallback; the result is whatever
			// GetString returns for the key.
			return SSLocalization.Instance.GetString( ContentLocaleTable.GetUniSkillMessageID(unitID, level, poolIndex, skillIndex) );
		}

		public static string GetSkillNameID(int id)
		{
			return string.Format("SKILL_{0}_NAME", id);
		}

		public static string GetSkillName(int id)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetSkillNameID(id), out text) )
			{
				// Skill content is fetched by id, and its raw name passes through
				// ContentHelper.GetDisplayName before it is returned.
				CustomSkillContent newContent = ContentManager.Instance.GetCustomSkillContent(id);
				if(newContent!=null)
				{
					text = ContentHelper.GetDisplayName( newContent.baseContent.name );
				}
			}
			return text;
		}

		public static string GetSkillDescID(int id)
		{
			return string.Format("SKILL_{0}_DESC", id);
		}

		public static string GetSkillDesc(int id)
		{
			string text = string.Empty;
			if(!SSLocalization.Instance.TryGetString( ContentLocaleTable.GetSkillDescID(id), out text) )
			{
				// The fallback description is returned as stored, without the GetDisplayName step
				// that names go through.
				CustomSkillContent newContent = ContentManager.Instance.GetCustomSkillContent(id);
				if(newContent!=null)
				{
					text = newContent.description;
				}
			}
			return text;
		}
	}
}
