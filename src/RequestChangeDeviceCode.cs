namespace GalriVo.Inverse
{
	public class RequestChangeDeviceCode : RequestPacket
	{
		public RequestChangeDeviceCode()
		{

		}

		/// <summary>
		/// No payload; packet ID 260 asks for a code to move this account to another device.
		/// </summary>
		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 260u;
		}
	}
}
