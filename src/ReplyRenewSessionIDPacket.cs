/*
 * Maps the session ID reply packet ID to ReplySessionIDSchema and carries no ServerReply
 * attribute.
 */
namespace GalriVo.Inverse
{
	public class ReplyRenewSessionIDPacket : PacketDeserializer<ReplySessionIDSchema>
	{
		public override uint PacketID ()
		{
			return (uint)(PacketIDType.REPLY_SESSIONID);
		}
	}
}
