namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyDevicePrivateCodePacket : PacketDeserializer<ReplyDevicePrivateCodeSchema>
	{
		/// <summary>
		/// Decodes the reply to a device change: the account's private id and this device's code.
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_DEVICE_PRIVATE_CODE;
		}
	}
}
