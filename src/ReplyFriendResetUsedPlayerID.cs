namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendResetUsedPlayerID : PacketDeserializer<ReplyFriendUsePlayerIDSchema>
	{
		/// <summary>
		/// Decodes the reset of the used-helper list; the payload is the list left after it.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_RESET_USED_PLAYERID;
		}
	}
}
