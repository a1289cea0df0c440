/*
 * Asks to enter a level as packet 513, optionally with a friend's equipment as helper; the
 * constructor fills the schema once and GetPacketData serializes it on demand.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestEnterLevel : RequestPacket
	{
		private RequestEnterLevelSchema m_Data = new RequestEnterLevelSchema();

		/// <summary>
		/// helper may be null when the level is played without a helper.
		/// </summary>
		public RequestEnterLevel(string levelID, FriendInfo helper)
		{
			this.m_Data.ID = levelID;
			// Without a helper, FriendData stays null, so protobuf-net omits tag 2 from the
			// payload.
			if (helper != null)
			{
				this.m_Data.FriendData = new FriendDataSchema
				{
					FriendPlayerID = helper.PlayerID,
					EquipmentID = helper.EquipmentID,
					EquipmentLevel = helper.EquipmentLevel
				};
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestEnterLevelSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 513u;
		}
	}
}
