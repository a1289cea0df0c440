/*
 * A server reply that ties the player level update packet ID to a ReplyPlayerLevelUpSchema
 * payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyPlayerLevelUpSchemaPacket : PacketDeserializer<ReplyPlayerLevelUpSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_UPDATE_PLAYERLEVEL;
		}
	}
}
