namespace GalriVo.Inverse
{
	[ServerReply]
	public class LoginPacket : PacketDeserializer<ReplyLoginSchema>
	{
		/// <summary>
		/// Decodes the login reply, sent for a login and for a new account: the profile and the
		/// session id.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_LOGIN;
		}
	}
}
