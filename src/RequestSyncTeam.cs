using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestSyncTeam : RequestPacket
	{
		public RequestSyncTeam()
		{

		}

		/// <summary>
		/// Sends every team of TeamSystem as it is when the request goes out: each slot's hero
		/// GUID and ability index, 0 for an empty or helper slot.
		/// </summary>
		protected override byte[] GetPacketData()
		{
			TeamCollectionSchema data = new TeamCollectionSchema();
			data.MainTeam = TeamSystem.Instance.ActiveTeamIndex;
			data.TeamNumber = TeamSystem.Instance.TeamCount;
			foreach (TeamInfo team in TeamSystem.Instance.TeamList)
			{
				TeamSchema teamSchema = new TeamSchema();
				for (int i = 0; i < TeamInfo.NumHeroes; ++i)
				{
					TeamInfo.MemberInfo member = team.GetMemberInfoBySlotIndex(i);
					TeamMemberSchema memberSchema = new TeamMemberSchema();
					if (member != null && !member.IsHelper)
					{
						memberSchema.GUID = member.GUID;
						memberSchema.UsedAbilityIndex = member.SelectAbilityIndex;
					}
					teamSchema.MemberList.Add(memberSchema);
				}
				data.TeamList.Add(teamSchema);
			}
			return Serializer.Serialize<TeamCollectionSchema>(data);
		}

		protected override uint GetPacketID()
		{
			return 769u;
		}
	}
}
