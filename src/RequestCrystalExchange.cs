/*
 * Requests crystal exchange exchangeID as packet 2051; the ID is stored at construction and
 * serialized only when the payload is asked for.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestCrystalExchange : RequestPacket
	{
		private RequestCrystalExchangeSchema m_Data = new RequestCrystalExchangeSchema();

		public RequestCrystalExchange(uint exchangeID)
		{
			this.m_Data.ExchangeID = exchangeID;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestCrystalExchangeSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 2051u;
		}
	}
}
