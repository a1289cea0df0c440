namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendRewardPacket : PacketDeserializer<ReplyFriendRewardSchema>
	{
		/// <summary>
		/// Decodes the gold earned by helping other players.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_REWARD;
		}
	}
}
