namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyWorldChallengeRank : PacketDeserializer<ReplyWorldChallengeTotalRankSchema>
	{
		/// <summary>
		/// Decodes the world challenge ranking.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_WORLD_CHALLENGE_RANK;
		}
	}
}
