namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyAdsRewardPacket : PacketDeserializer<ReplyAdsRewardSchema>
	{
		/// <summary>
		/// Decodes the reward for a watched ad.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_ADS_REWARD;
		}
	}
}
