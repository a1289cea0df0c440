using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestWorldChallengeRank : RequestPacket
	{
		/// <summary>
		/// The world challenge act whose ranking is asked for.
		/// </summary>
		public string ActID = string.Empty;

		public RequestWorldChallengeRank()
		{

		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestWorldChallengeRankSchema>(new RequestWorldChallengeRankSchema
			{
				ID = this.ActID
			});
		}

		protected override uint GetPacketID()
		{
			return 2562u;
		}
	}
}
