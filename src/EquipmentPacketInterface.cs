namespace GalriVo.Inverse
{
	/// <summary>
	/// The common view of the equip and unequip replies: the hero concerned and the equipment,
	/// each looked up in the bag, null when the bag does not hold it.
	/// </summary>
	public interface EquipmentPacketInterface
	{
		HeroInfo GetHero();

		EquipmentInfo GetEquipment();
	}
}
