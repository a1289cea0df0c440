using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestAdsReward : RequestPacket
	{
		private RequestAdRewardSchema m_Data = new RequestAdRewardSchema();

		/// <summary>
		/// adID is the ads slot watched to the end; the server decides the reward.
		/// </summary>
		public RequestAdsReward(uint adID)
		{
			this.m_Data.AdID = adID;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestAdRewardSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1281u;
		}
	}
}
