namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyWorldChallengeLevel : PacketDeserializer<ReplyWorldChallengeLevelSchema>
	{
		/// <summary>
		/// Decodes the world challenge stages now open.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_WORLD_CHALLENGE_LEVEL;
		}
	}
}
