/*
 * Asks for one friend list as packet 1553; the tag chosen at construction is sent as a uint in a
 * new schema on each serialization.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public partial class RequestFriendList : RequestPacket
	{
		private TagType m_Tag;

		public RequestFriendList(TagType tag)
		{
			this.m_Tag = tag;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestFriendDataListSchema>(new RequestFriendDataListSchema
			{
				Tag = (uint)this.m_Tag
			});
		}

		protected override uint GetPacketID()
		{
			return 1553u;
		}
	}
}
