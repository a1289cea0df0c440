/*
 * Requests deleting all read mail; the payload is the base's null, so only the packet ID
 * identifies it.
 */
namespace GalriVo.Inverse
{
	public class RequestMailDeleteAllRead : RequestPacket
	{
		public RequestMailDeleteAllRead()
		{

		}

		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 1794u;
		}
	}
}
