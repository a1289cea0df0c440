/*
 * Requests a gacha roll by putting the public GachaID field into a gacha schema, which becomes the
 * serialized payload.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestStoreRollCharacter : RequestPacket
	{
		public uint GachaID;

		public RequestStoreRollCharacter()
		{

		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestGachaSchema>(new RequestGachaSchema
			{
				GachaID = this.GachaID
			});
		}

		protected override uint GetPacketID()
		{
			return 2049u;
		}
	}
}
