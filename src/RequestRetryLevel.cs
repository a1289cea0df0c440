/*
 * Requests a retry of a level by ID; as a patch-version variant, it treats the two content-version
 * errors as non-errors.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestRetryLevel : RequestPacketIgnorePatchVersion
	{
		private RequestRetryLevelSchema m_Data = new RequestRetryLevelSchema();
		
		public RequestRetryLevel(string levelID)
		{
			this.m_Data.ID = levelID;
		}
		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestRetryLevelSchema>(this.m_Data);
		}
		protected override uint GetPacketID()
		{
			return 514u;
		}
	}
}
