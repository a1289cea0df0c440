namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyRetryEnterLevel : PacketDeserializer<ReplyRetryEnterLevelSchema>
	{
		/// <summary>
		/// Decodes the reply to a retry of an unfinished level.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_RETRY_ENTER_LEVEL;
		}
	}
}
