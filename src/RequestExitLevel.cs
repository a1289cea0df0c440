using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestExitLevel : RequestPacketIgnorePatchVersion
	{
		private RequestRetryLevelSchema m_Data = new RequestRetryLevelSchema();

		/// <summary>
		/// Ends the level entered under levelID; the server answers with its rewards. Version
		/// errors are downgraded by the base, so a finished level is never lost to a patch.
		/// </summary>
		public RequestExitLevel(string levelID)
		{
			this.m_Data.ID = levelID;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestRetryLevelSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 516u;
		}
	}
}
