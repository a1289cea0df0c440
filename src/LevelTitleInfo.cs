/*
 * Holds display data for one level entry (status, ID, name, time, bonus text, wave count and
 * stamina cost), with a copy constructor and Clone that copy all seven fields.
 */
namespace GalriVo.Inverse
{
	public class LevelTitleInfo
	{
		public enum LEVEL_STATUS
		{
			LEVEL_STATUS_NONE,
			LEVEL_STATUS_NEW,
			LEVEL_STATUS_CLEAR,
		};

		public LEVEL_STATUS LevelStatus;
		public int ID;
		public string Name;
		public int Time;
		public string BonusDescription;
		public int Wave;
		public int  CostStamina;

		public LevelTitleInfo()
		{
		}

		public LevelTitleInfo(LevelTitleInfo rhs)
		{
			LevelStatus = rhs.LevelStatus;
			ID = rhs.ID;
			Name = rhs.Name;
			Time = rhs.Time;
			Wave = rhs.Wave;
			CostStamina = rhs.CostStamina;
			BonusDescription = rhs.BonusDescription;
		}

		public LevelTitleInfo Clone()
		{
			return new LevelTitleInfo(this);
		}
	}
}
