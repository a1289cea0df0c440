/*
 * Base for request packets: subclasses supply a packet ID and payload, and the request data wraps
 * them in an envelope with the player's IDs and session before serializing it.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestPacket : ClientRequester
	{
		private PlayerInfo m_PlayerInfo;
		
		private RequestSchema m_Data = new RequestSchema();
		
		public PlayerInfo PlayerInfo
		{
			get
			{
				// Without an explicit value, each read falls back to the global player's info, so
				// later changes there are seen.
				if (this.m_PlayerInfo == null)
				{
					return PlayerSystem.Instance.PlayerInfo;
				}
				return this.m_PlayerInfo;
			}
			set
			{
				this.m_PlayerInfo = value;
			}
		}
		protected virtual byte[] GetPacketData()
		{
			return null;
		}
		protected virtual uint GetPacketID()
		{
			return 0u;
		}
		protected override byte[] GetRequestData()
		{
			// With no player info, this returns the base class's request data instead of the
			// envelope, which is overwritten on each call.
			if (this.PlayerInfo != null && this.m_Data != null)
			{
				this.m_Data.PlayerID = this.PlayerInfo.PlayerID;
				this.m_Data.PrivateID = this.PlayerInfo.PrivateID;
				this.m_Data.SessionID = this.PlayerInfo.SessionID;
				this.m_Data.PacketID = this.GetPacketID();
				this.m_Data.PacketData = this.GetPacketData();
				return Serializer.Serialize<RequestSchema>(this.m_Data);
			}
			return base.GetRequestData();
		}
		protected override string GetRequestKey()
		{
			return "Request";
		}
	}
}
