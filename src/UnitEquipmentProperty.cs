using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// One property of an equipment at its level: the ability id (also its localization id), the
	/// command of the EquipmentProperty class that applies it and that level's arguments
	/// (ContentManager.GetUnitEquipmentData).
	/// </summary>
	public class UnitEquipmentProperty
	{
		public int id;
		public string command = string.Empty;
		public bool isPercentage;
		public List<string> arguments = new List<string>();
	}
}
