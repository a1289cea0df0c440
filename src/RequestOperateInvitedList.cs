using GalriVo.Utility;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Invites, accepts, rejects or deletes one player, or rejects every invitation. It travels
	/// as packet 1536 like RequestFriendSearch; the tag tells the operation apart.
	/// </summary>
	public partial class RequestOperateInvitedList : RequestPacket
	{
		private RequestFriendByPlayerIDSchema m_Data = new RequestFriendByPlayerIDSchema();

		/// <summary>
		/// playerID is empty for the rejection of every invitation.
		/// </summary>
		public RequestOperateInvitedList(string playerID, TagType tag)
		{
			this.m_Data.PlayerID = playerID;
			this.m_Data.Tag = (uint)tag;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestFriendByPlayerIDSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1536u;
		}
	}
}
