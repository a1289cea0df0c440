/*
 * Requests a skill unlock for one character, storing its GUID in a schema at construction and
 * serializing that same schema each time the payload is built.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestItemSkillUnlock : RequestPacket
	{
		private RequestItemSkillUnlockSchema m_Data = new RequestItemSkillUnlockSchema();

		public RequestItemSkillUnlock(ulong characterGUID)
		{
			this.m_Data.GUID = characterGUID;
		}
		
		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestItemSkillUnlockSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1028u;
		}
	}
}
