/*
 * A server reply whose packet ID maps to a ReplyMaintenanceSchema payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyMaintenancePacket : PacketDeserializer<ReplyMaintenanceSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_MAINTENANCE;
		}
	}
}
