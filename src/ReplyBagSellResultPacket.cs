namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagSellResultPacket : PacketDeserializer<ReplyBagSellResultSchema>
	{
		/// <summary>
		/// Decodes whether a sale succeeded.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_SELL_RESULT;
		}
	}
}
