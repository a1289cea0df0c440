namespace GalriVo.Inverse
{
	public partial class RequestFriendList
	{
		/// <summary>
		/// The friend list a RequestFriendList asks for, sent as RequestFriendDataListSchema.Tag.
		/// The server answers with a ReplyFriendList whose Data.Tag is the same value, which
		/// FriendSystem switches on. The values follow the friend packet 1536, as the search tag
		/// 1541 of RequestFriendSearch does.
		/// </summary>
		public enum TagType : uint
		{
			FRIEND_GET_FRIEND = 1537,
			REQUEST_FRIEND_GET_NONFRIEND = 1538,
			REQUEST_FRIEND_GET_INVITED = 1539,
			REQUEST_FRIEND_GET_RECOMMAND = 1540,
			REQUEST_FRIEND_SEARCH = 1541,
			REQUEST_FRIEND_DELETE = 1542,
		}
	}
}
