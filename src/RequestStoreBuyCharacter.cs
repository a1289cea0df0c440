/*
 * Builds a store-buy request with the same schema and packet ID as RequestStoreBuy, but takes the
 * store index and item ID from private fields.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestStoreBuyCharacter : RequestPacket
	{
		private int StoreIndex;
		
		private uint ItemID;
		
		public RequestStoreBuyCharacter()
		{

		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestStoreBuySchema>(new RequestStoreBuySchema
			{
				StoreIndex = this.StoreIndex,
				ItemID = this.ItemID
			});
		}

		protected override uint GetPacketID()
		{
			return 2050u;
		}
	}
}
