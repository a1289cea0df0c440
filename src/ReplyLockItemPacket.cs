namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyLockItemPacket : PacketDeserializer<RequestItemLockSchema>
	{
		/// <summary>
		/// Decodes the lock state the server now holds for an item; the payload has the request's
		/// shape.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_LOCK_ITEM;
		}
	}
}
