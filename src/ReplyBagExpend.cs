namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagExpend : PacketDeserializer<ReplyBagExpendSchema>
	{
		/// <summary>
		/// Decodes the bag's new size after an expansion.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_EXPEND;
		}
	}
}
