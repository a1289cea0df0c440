namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyItemSkillUnlockPacket : PacketDeserializer<ReplyItemSkillUnlockSchema>
	{
		/// <summary>
		/// Decodes an item's new number of unlocked skills.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_ITEM_SKILL_UNLOCK;
		}
	}
}
