namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyChangeDeviceCodePacket : PacketDeserializer<ReplyInheritCodeSchema>
	{
		/// <summary>
		/// Decodes the device-change code issued for this account and the seconds it stays valid.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_CHANGE_DEVICE_CODE;
		}
	}
}
