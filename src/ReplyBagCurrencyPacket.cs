namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagCurrencyPacket : PacketDeserializer<ReplyBagCurrencySchema>
	{
		/// <summary>
		/// Decodes the gold and soul now in the bag.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_CURRENCY;
		}
	}
}
