/*
 * Requests the mail list; the payload is the base's null, so the packet ID alone identifies it.
 */
namespace GalriVo.Inverse
{
	public class RequestMailList : RequestPacket
	{
		public RequestMailList()
		{

		}

		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 1793u;
		}
	}
}
