namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyMailSpecifyPacket : PacketDeserializer<RequestMailSpecifySchema>
	{
		/// <summary>
		/// Decodes the result of a mail operation: Tag names what was done, Index the mail.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_MAIL_SPECIFY;
		}
	}
}
