using System.Collections.Generic;
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestFriendHelperList : RequestPacket
	{
		private RequestFriendStrangerListSchema m_Data = new RequestFriendStrangerListSchema();

		/// <summary>
		/// Asks for more helpers whose leader is none of itemIDs, the units of the active team. The
		/// server answers with a ReplyFriendList of strangers (REQUEST_FRIEND_GET_NONFRIEND).
		/// </summary>
		public RequestFriendHelperList(List<uint> itemIDs)
		{
			if (itemIDs != null)
			{
				this.m_Data.ItemIDList.AddRange(itemIDs);
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestFriendStrangerListSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1554u;
		}
	}
}
