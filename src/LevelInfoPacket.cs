namespace GalriVo.Inverse
{
	[ServerReply]
	public class LevelInfoPacket : PacketDeserializer<ReplyEnterLevelSchema>
	{
		/// <summary>
		/// Decodes the level entered: its waves, rewards and difficulty.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_LEVEL_INFO;
		}
	}
}
