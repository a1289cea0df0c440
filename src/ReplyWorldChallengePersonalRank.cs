namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyWorldChallengePersonalRank : PacketDeserializer<ReplyWorldChallengePersonalRankSchema>
	{
		/// <summary>
		/// Decodes the player's own world challenge rank.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_WORLD_CHALLENGE_PERSONAL_RANK;
		}
	}
}
