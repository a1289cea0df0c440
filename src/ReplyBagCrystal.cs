namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagCrystal : PacketDeserializer<ReplyBagCrystalSchema>
	{
		/// <summary>
		/// Decodes the crystals now in the bag.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_CRYSTAL;
		}
	}
}
