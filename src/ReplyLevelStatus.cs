/*
 * A server reply whose packet ID maps to a ReplyLevelStatusSchema payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyLevelStatus : PacketDeserializer<ReplyLevelStatusSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_LEVEL_STATUS;
		}
	}
}
