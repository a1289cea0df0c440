namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyHeroPowerUpPacket : PacketDeserializer<ReplyItemPowerUpSchema>
	{
		/// <summary>
		/// Decodes the result of a hero power-up.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_HERO_POWER_UP;
		}
	}
}
