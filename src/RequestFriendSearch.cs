/*
 * Builds a request that searches for a friend by player ID, putting the ID and a fixed tag into a
 * schema and serializing it as the packet payload.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestFriendSearch : RequestPacket
	{
		public string PlayerID = string.Empty;
	
		protected override byte[] GetPacketData()
		{
			RequestFriendByPlayerIDSchema requestFriendByPlayerIDSchema = new RequestFriendByPlayerIDSchema();
			requestFriendByPlayerIDSchema.PlayerID = this.PlayerID;
			requestFriendByPlayerIDSchema.Tag = 1541u;
			return Serializer.Serialize<RequestFriendByPlayerIDSchema>(requestFriendByPlayerIDSchema);
		}

		protected override uint GetPacketID()
		{
			return 1536u;
		}
	}
}
