namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagPacket : PacketDeserializer<ReplyBagSchema>
	{
		/// <summary>
		/// Decodes the whole bag: currencies, size and items.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG;
		}
	}
}
