/*
 * A server reply whose packet ID maps to a ReplyStaminaRecoverCycle payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyStaminaRecoverCyclePacket : PacketDeserializer<ReplyStaminaRecoverCycle>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_STAMINA_RECOVER_CYCLE;
		}
	}
}
