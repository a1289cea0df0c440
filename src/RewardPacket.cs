/*
 * A server reply that ties the level reward packet ID to ReplyLevelRewardSchema.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class RewardPacket : PacketDeserializer<ReplyLevelRewardSchema>
	{
		public override uint PacketID ()
		{
			return (uint)(PacketIDType.REPLY_LEVEL_REWARD);
		}
	}
}
