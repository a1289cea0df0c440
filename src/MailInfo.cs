/*
 * Turns one server mail record into a display-ready object. The scalar fields are copied, the
 * title and description text is resolved through localization, and each attached bag item is
 * sorted into a hero, material or equipment map keyed by its GUID. Text resolution prefers the ID
 * fields, each split on "#$#" into a lookup key and format arguments. Failing that, a non-empty
 * description is deserialized into SimpleLocalization and read back under fixed keys. SetRead
 * empties attachments and currencies, so a read mail keeps only its text.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MailInfo
	{
		public MailInfo()
		{
			TitleID       = string.Empty;
			DefaultTitle  = string.Empty;
			DescriptionID = string.Empty;
			DefaultDescription = string.Empty;
		}

		public MailInfo(MailContentSchema data)
		{
			Index       = data.Index;
			IsRead      = data.IsRead;
			Gold        = data.Gold;
			Soul        = data.Soul;
			Crystal     = data.Crystal;
			TitleID     = data.TitalID;
			DefaultTitle = data.Tital;
			DescriptionID = data.DescriptionID;
			DefaultDescription = data.Description;
			AddTime     = data.AddTime;
			GroupID     = data.GroupID;
			
			// Must follow the field copies above, since it reads TitleID, DescriptionID and
			// DefaultDescription and overwrites the two default texts.
			ProcessMailContent();
			
			foreach (BagItemSchema it in data.ItemList)
			{
				AddUnit(it);
			}
		}
		
		public uint Index
		{
			get;
			private set;
		}

		public bool IsRead
		{
			get;
			private set;
		}

		public uint Gold
		{
			get;
			private set;
		}

		public uint Soul
		{
			get;
			private set;
		}
		
		public uint Crystal
		{
			get;
			private set;
		}

		public string TitleID
		{
			get;
			private set;
		}
		
		public string DefaultTitle
		{
			get;
			private set;
		}

		public string DescriptionID
		{
			get;
			private set;
		}

		public string DefaultDescription
		{
			get;
			private set;
		}

		public string AddTime 
		{
			get;
			private set;
		}

		public string GroupID
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Live view over the map: entries added by AddUnit appear here, and SetRead empties it.
		/// </summary>
		public Dictionary<ulong, HeroInfo>.ValueCollection HeroList
		{
			get
			{
				return m_HeroMap.Values;
			}
		}
		
		public Dictionary<ulong, MaterialInfo>.ValueCollection MaterialList
		{
			get
			{
				return m_MaterialMap.Values;
			}
		}
		
		public Dictionary<ulong, EquipmentInfo>.ValueCollection EquipmentList
		{
			get
			{
				return m_EquipmentMap.Values;
			}
		}
		
		public void SetRead()
		{
			IsRead = true;
			m_HeroMap.Clear();
			m_MaterialMap.Clear();
			m_EquipmentMap.Clear();
			Gold    = 0;
			Soul    = 0;
			Crystal = 0;
		}
		
		/// <summary>
		/// The unit type comes from the content table entry for the item ID. A missing entry gives
		/// an empty string, and that string or any type not named in a case matches nothing, so
		/// such items are not kept. Because Dictionary.Add is used, a second item whose GUID is
		/// already in the same map throws.
		/// </summary>
		public void AddUnit(BagItemSchema data)
		{
			if (data != null)
			{
				UnitContent unit = ContentManager.Instance.GetUnitContent((int)data.ItemID);
				string UnitTypeString = string.Empty;
				if (unit != null)
				{
					UnitTypeString = UnitInfo.GetUnitType(unit.unitTypeID);
				}
				
				switch (UnitTypeString)
				{
				case "Hero / Enemy":
					HeroInfo heroInfo = new HeroInfo(data);
					m_HeroMap.Add(heroInfo.GUID, heroInfo);
					break;
				case "Item":
					MaterialInfo mi = new MaterialInfo(data);
					m_MaterialMap.Add(mi.GUID, mi);
					break;
				case "Equipment":
					EquipmentInfo equipInfo = new EquipmentInfo(data);
					m_EquipmentMap.Add(equipInfo.GUID, equipInfo);
					break;
				}
			}
		}
		
		private void ProcessMailContent()
		{
			// When only one of the two IDs is set, the other text still passes through ProcessID
			// and becomes empty, replacing the server default.
			if (!string.IsNullOrEmpty(TitleID) || !string.IsNullOrEmpty(DescriptionID))
			{
				DefaultTitle = ProcessID(TitleID);
				DefaultDescription = ProcessID(DescriptionID);
			}
			else if (!string.IsNullOrEmpty(DefaultDescription))
			{
				SimpleLocalization.Instance.Deserialize(DefaultDescription);
				
				DefaultTitle = SimpleLocalization.Instance.GetStringByID("id_mail_title");
				DefaultDescription = SimpleLocalization.Instance.GetStringByID("id_mail_description");
			}
		}
		
		private bool ExtractParameter(string inputValue, out string id, out string[] parameters)
		{
			id           = string.Empty;
			parameters   = null;
			
			if (!string.IsNullOrEmpty(inputValue))
			{
				string[] sepArray = {@"#$#"};
				// StringSplitOptions.None keeps empty pieces, so "key#$##$#x" yields the arguments
				// "" and "x".
				string[] targetArray = inputValue.Split(sepArray, System.StringSplitOptions.None);
				if (targetArray.Length > 0)
				{
					id = targetArray[0];
					// Example: "id_a#$#5#$#Bob" gives id "id_a" and parameters {"5","Bob"}, while
					// plain "id_a" leaves parameters null.
					if (targetArray.Length > 1)
					{
						int extractedParameterNumber = targetArray.Length - 1;
						parameters = new string[extractedParameterNumber];				
						System.Array.Copy(targetArray, 1, parameters, 0, extractedParameterNumber);
					}
				}
			}
			// Input that starts with the separator leaves id empty, so the call reports failure
			// even when parameters were filled.
			return !string.IsNullOrEmpty(id);
		}
		
		private string ProcessID(string inputID)
		{
			string extractID;
			string[] parameters;
			if (ExtractParameter(inputID, out extractID, out parameters))
			{
				if (null == parameters)
				{
					return SSLocalization.Instance.GetString(extractID);
				}
				else
				{
					string formatString = SSLocalization.Instance.GetString(extractID);
					// The localized text supplies the placeholders, so with parameters {"5","Bob"}
					// the text "{0} gold from {1}" becomes "5 gold from Bob".
					return string.Format(formatString, parameters);
				}
			}
			return string.Empty;
		}
		
		private Dictionary<ulong, HeroInfo> m_HeroMap = new Dictionary<ulong, HeroInfo>();
		private Dictionary<ulong, MaterialInfo> m_MaterialMap = new Dictionary<ulong, MaterialInfo>();
		private Dictionary<ulong, EquipmentInfo> m_EquipmentMap = new Dictionary<ulong, EquipmentInfo>();
		private string[] m_Separator = { @"#$#" };
	}
}
