/*
 * Requests continuing a level, sending the level ID, the continue count and the monsters killed so
 * far; the kill list is read from the current monster team when the object is constructed.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestLevelContinue : RequestPacketIgnorePatchVersion
	{
		private RequestLevelContinueSchema m_Data;

		public RequestLevelContinue(string levelID, int continueCount)
		{
			this.m_Data = new RequestLevelContinueSchema();
			this.m_Data.LevelID = levelID;
			this.m_Data.Count = (uint)continueCount;

			// With no current team or no kill list, the list is left empty instead of failing.
			if (MonsterTeamComponent.Current != null && MonsterTeamComponent.Current.MonsterKilledList != null)
			{
				foreach (int current in MonsterTeamComponent.Current.MonsterKilledList)
				{
					this.m_Data.KilledMonsterList.Add((uint)current);
				}
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestLevelContinueSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 515u;
		}
	}
}
