namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendUsedPlayerID : PacketDeserializer<ReplyFriendUsePlayerIDSchema>
	{
		/// <summary>
		/// Decodes the players already used as helpers.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_USED_PLAYERID;
		}
	}
}
