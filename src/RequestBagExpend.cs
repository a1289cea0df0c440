namespace GalriVo.Inverse
{
	public class RequestBagExpend : RequestPacket
	{
		public RequestBagExpend()
		{

		}

		/// <summary>
		/// No payload; packet ID 1029 buys the next bag expansion.
		/// </summary>
		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 1029u;
		}
	}
}
