/*
 * Requests buying one store item, storing the store index and item ID at construction and sending
 * them under the same packet ID as RequestStoreBuyCharacter.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestStoreBuy : RequestPacket
	{
		private RequestStoreBuySchema m_Data = new RequestStoreBuySchema();
	
		public RequestStoreBuy(int storeIndex, uint itemID)
		{
			this.m_Data.StoreIndex = storeIndex;
			this.m_Data.ItemID = itemID;
		}
		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestStoreBuySchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 2050u;
		}
	}
}
