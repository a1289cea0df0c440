namespace GalriVo.Inverse
{
	/// <summary>
	/// Item constants. The equipment grades are rank frame indexes: an equipment's rarity (1 to 5)
	/// shifted by SpriteManager.RANK_IMAGE_OFFSET, past the hero rarities 1 to 3.
	/// </summary>
	public static class Item
	{
		public enum EQUIPMENT_GRADE_SLOT
		{
			EQUIPMENT_GRADE_SLOT_BRONZE = 4,
			EQUIPMENT_GRADE_SLOT_BRONZE_PLUS = 5,
			EQUIPMENT_GRADE_SLOT_SILVER = 6,
			EQUIPMENT_GRADE_SLOT_SILVER_PLUS = 7,
			EQUIPMENT_GRADE_SLOT_GOLD = 8,
		}
	}
}
