using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestChangeDevice : RequestPacket
	{
		private RequestInheritAccountSchema m_Data = new RequestInheritAccountSchema();

		/// <summary>
		/// Moves the account of playerID to this device with the code issued on the old one.
		/// </summary>
		public RequestChangeDevice(string playerID, string code)
		{
			this.m_Data.PlayerID = playerID;
			this.m_Data.InheritCode = code;
			this.m_Data.Platform = Platform.GetPlatform();
		}

		/// <summary>
		/// The new device usually has no identity yet, so the envelope then carries the packet
		/// alone.
		/// </summary>
		protected override byte[] GetRequestData()
		{
			if (this.PlayerInfo != null)
			{
				return base.GetRequestData();
			}
			return Serializer.Serialize<RequestSchema>(new RequestSchema
			{
				PacketID = this.GetPacketID(),
				PacketData = this.GetPacketData()
			});
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestInheritAccountSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 261u;
		}
	}
}
