namespace GalriVo.Inverse
{
	[ServerReply]
	public class NotifyStaminaUpdatePacket : PacketDeserializer<ReplyUpdateStaminaSchema>
	{
		/// <summary>
		/// Decodes a stamina update: the stamina now and the time its recovery started.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.NOTIFY_STAMINA_UPDATE;
		}
	}
}
