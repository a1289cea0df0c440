namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendSearchPacket : PacketDeserializer<ReplyFriendSearchSchema>
	{
		/// <summary>
		/// Decodes the player a friend search found, if any.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_SEARCH;
		}
	}
}
