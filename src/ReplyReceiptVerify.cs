/*
 * A server reply whose packet ID maps to a ReplyReceiptVerifySchema payload.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyReceiptVerify : PacketDeserializer<ReplyReceiptVerifySchema>
	{

		public override uint PacketID ()
		{
			return (uint)(PacketIDType.REPLY_RECEIPT_VERIFY);

		}

	}
}
