using System.Collections.Generic;
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestFriendRejectPlayerList : RequestPacket
	{
		private RequestRejectPlayerListSchema m_Data = new RequestRejectPlayerListSchema();

		/// <summary>
		/// Rejects the invitations of these players; the reply's operation tag is
		/// REQUEST_FRIEND_INVITE_REJECT_LIST.
		/// </summary>
		public RequestFriendRejectPlayerList(List<string> playerIDs)
		{
			if (playerIDs != null)
			{
				this.m_Data.PlayerIDList.AddRange(playerIDs);
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestRejectPlayerListSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1555u;
		}
	}
}
