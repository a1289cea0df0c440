namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyBagRemoveItemsPacket : PacketDeserializer<ReplyBagRemoveItemsSchema>
	{
		/// <summary>
		/// Decodes the GUIDs of the items removed from the bag.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_BAG_REMOVE_ITEMS;
		}
	}
}
