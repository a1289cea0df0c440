namespace GalriVo.Inverse
{
	public class RequestLogin : RequestPacket
	{
		public RequestLogin()
		{

		}

		/// <summary>
		/// No payload; packet ID 257 with the stored identity logs the player in.
		/// </summary>
		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 257u;
		}
	}
}
