namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyEquipment : PacketDeserializer<RequestEquipSchema>, EquipmentPacketInterface
	{
		/// <summary>
		/// Decodes an equip done by the server: the hero and the equipment it now carries. The
		/// payload has the request's shape.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_EQUIPMENT;
		}

		/// <summary>
		/// Equip replies may come several at a time, so they go into the group's equipment list.
		/// </summary>
		public override void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
				group.ReplyEquipmentPackets.Add(this);
		}

		public HeroInfo GetHero ()
		{
			return (null != Data) ? BagSystem.Instance.BagInfoObject.GetHeroByGUID(Data.CharacterGUID) : null;
		}

		public EquipmentInfo GetEquipment ()
		{
			return (null != Data) ? BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(Data.EquipmentGUID) : null;
		}
	}
}
