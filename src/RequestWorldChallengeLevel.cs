using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestWorldChallengeLevel : RequestPacket
	{
		/// <summary>
		/// The world challenge act asked about; UpdateLevel asks the server to draw new stages.
		/// </summary>
		public string ActID = string.Empty;
		public bool UpdateLevel;

		public RequestWorldChallengeLevel()
		{

		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestWorldChallengeLevelSchema>(new RequestWorldChallengeLevelSchema
			{
				ID = this.ActID,
				UpdateLevel = this.UpdateLevel
			});
		}

		protected override uint GetPacketID()
		{
			return 2561u;
		}
	}
}
