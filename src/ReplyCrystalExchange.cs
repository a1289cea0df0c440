namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyCrystalExchange : PacketDeserializer<RequestCrystalExchangeSchema>
	{
		/// <summary>
		/// Decodes which crystal exchange was made; the payload has the request's shape.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_CRYSTAL_EXCHANGE;
		}
	}
}
