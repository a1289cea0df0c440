namespace GalriVo.Inverse
{
	public partial class ReplyFriendOperationByPlayerID
	{
		/// <summary>
		/// The operation a ReplyFriendOperationByPlayerID answers, as its Data.Tag holds it: the
		/// tag of the RequestOperateInvitedList it answers, or REQUEST_FRIEND_INVITE_REJECT_LIST
		/// for a RequestFriendRejectPlayerList.
		/// </summary>
		public enum TagType : uint
		{
			REQUEST_FRIEND_INVITE = (uint)RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE,
			REQUEST_FRIEND_INVITE_ACCEPT = (uint)RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_ACCEPT,
			REQUEST_FRIEND_INVITE_REJECT = (uint)RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_REJECT,
			REQUEST_FRIEND_INVITE_DELETE = (uint)RequestOperateInvitedList.TagType.REQUEST_FRIEND_INVITE_DELETE,
			REQUEST_FRIEND_INVITE_REJECT_LIST = 1547,
			REQUEST_REJECT_ALL_INVITATION = (uint)RequestOperateInvitedList.TagType.REQUEST_REJECT_ALL_INVITATION,
		}
	}
}
