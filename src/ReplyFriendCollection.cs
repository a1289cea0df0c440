namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendCollection : PacketDeserializer<ReplyFriendCollectionSchema>
	{
		/// <summary>
		/// Decodes the friend, invitation and stranger lists.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_COLLECTION;
		}
	}
}
