namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyClaimPromotion : PacketDeserializer<ReplyReceiptVerifySchema>
	{
		/// <summary>
		/// Decodes the result of a promotion code claim; Success tells whether the code was accepted.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_CLAIM_PROMOTION;
		}
	}
}
