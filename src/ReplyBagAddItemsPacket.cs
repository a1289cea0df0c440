namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagAddItemsPacket : PacketDeserializer<ReplyBagAddItemsSchema>
	{
		/// <summary>
		/// Decodes the items added to the bag.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_ADD_ITEMS;
		}
	}
}
