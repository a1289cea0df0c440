using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestChangeName : RequestPacket
	{
		private RequestChangeNameSchema m_Data = new RequestChangeNameSchema();

		/// <summary>
		/// The reply to packet 262 is the bare packet 0x10000106, which confirms the new name.
		/// </summary>
		public RequestChangeName(string newName)
		{
			this.m_Data.NewName = newName;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestChangeNameSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 262u;
		}
	}
}
