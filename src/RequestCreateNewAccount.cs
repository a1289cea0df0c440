using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestCreateNewAccount : RequestPacket
	{
		private RequestChangeNameSchema m_Data = new RequestChangeNameSchema();

		/// <summary>
		/// The new account takes this name; the server answers with the login reply.
		/// </summary>
		public RequestCreateNewAccount(string playerName)
		{
			this.m_Data.NewName = playerName;
		}

		/// <summary>
		/// A device without an account has no identity yet, so the envelope then carries the
		/// packet alone.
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
			return Serializer.Serialize<RequestChangeNameSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 258u;
		}
	}
}
