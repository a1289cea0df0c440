namespace GalriVo.Inverse
{
	public partial class RequestOperateInvitedList
	{
		/// <summary>
		/// The operation a RequestOperateInvitedList asks for on one player (or on every
		/// invitation), sent as RequestFriendByPlayerIDSchema.Tag. The reply
		/// ReplyFriendOperationByPlayerID carries the same value in Data.Tag.
		/// </summary>
		public enum TagType : uint
		{
			REQUEST_FRIEND_INVITE = 1543,
			REQUEST_FRIEND_INVITE_ACCEPT = 1544,
			REQUEST_FRIEND_INVITE_REJECT = 1545,
			REQUEST_FRIEND_INVITE_DELETE = 1546,
			REQUEST_REJECT_ALL_INVITATION = 1548,
		}
	}
}
