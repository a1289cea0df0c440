/*
 * Marks a server reply and ties its packet ID to a ReplyLevelProgressUpdateSchema payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyLevelProgressUpdateSchemaPacket : PacketDeserializer<ReplyLevelProgressUpdateSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_LEVEL_UPDATE_LEVELPROGRES;
		}
	}
}
