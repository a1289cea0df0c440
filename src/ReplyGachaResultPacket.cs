namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyGachaResultPacket : PacketDeserializer<ReplyGachaResultSchema>
	{
		/// <summary>
		/// Decodes the unit a summon drew.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_GACHA_RESULT;
		}
	}
}
