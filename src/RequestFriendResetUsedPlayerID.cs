namespace GalriVo.Inverse
{
	public class RequestFriendResetUsedPlayerID : RequestPacket
	{
		public RequestFriendResetUsedPlayerID()
		{

		}

		/// <summary>
		/// No payload; packet ID 1556 clears the list of players already used as helpers.
		/// </summary>
		protected override byte[] GetPacketData()
		{
			return base.GetPacketData();
		}

		protected override uint GetPacketID()
		{
			return 1556u;
		}
	}
}
