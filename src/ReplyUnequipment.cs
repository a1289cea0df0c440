namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyUnequipment : PacketDeserializer<RequestUnequipSchema>, EquipmentPacketInterface
	{
		/// <summary>
		/// Decodes an unequip done by the server: the equipment taken off. The payload has the
		/// request's shape.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_UNEQUIPMENT;
		}

		/// <summary>
		/// Unequip replies may come several at a time, so they go into the group's equipment list.
		/// </summary>
		public override void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
				group.ReplyEquipmentPackets.Add(this);
		}

		/// <summary>
		/// The hero that still carries the equipment, null when none does.
		/// </summary>
		public HeroInfo GetHero ()
		{
			EquipmentInfo equipment = GetEquipment();
			return (null != equipment) ? equipment.Owner : null;
		}

		public EquipmentInfo GetEquipment ()
		{
			return (null != Data) ? BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(Data.ItemGUID) : null;
		}
	}
}
