namespace GalriVo.Inverse
{
	[ServerReply]
	public partial class ReplyFriendOperationByPlayerID : PacketDeserializer<ReplyFriendByPlayerIDSchema>
	{
		/// <summary>
		/// Decodes the confirmation of a friend operation on one player or a list of players;
		/// Data.Tag names the operation.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_OPERATION_BY_PLAYERID;
		}
	}
}
