/*
 * Requests a stamina recovery; with a null payload, the packet ID alone carries the request.
 */
namespace GalriVo.Inverse
{
	public class RequestStaminaRecover : RequestPacket
	{
		public RequestStaminaRecover()
		{

		}

		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 259u;
		}
	}
}
