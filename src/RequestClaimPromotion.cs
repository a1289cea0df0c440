/*
 * Sends a promotion code as packet 263; the constructor stores the code in the schema, and
 * GetPacketData serializes it when the request is built.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestClaimPromotion : RequestPacket
	{
		private RequestClaimPromotionSchema m_Data = new RequestClaimPromotionSchema();

		public RequestClaimPromotion(string code)
		{
			this.m_Data.code = code;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestClaimPromotionSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 263u;
		}
	}
}
