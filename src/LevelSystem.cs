/*
 * Tracks which level the player has selected and how far they have progressed, and builds the
 * runtime LevelInfo for a level being entered. The selection is held as Land, Faction, Act and
 * Level nodes from the level flow content, set together by parsing a dash-joined ID through the
 * LevelID setter. Progress checks compare a level's position in the flow's ordered progress list
 * with the player's LevelProgress index. They fall back to a status map of level IDs to cleared
 * flags that Process fills from the server's level status reply. Static helpers decide whether an
 * act's time-based triggers are open, using server time shifted by each trigger's timezone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ProtoBuf;
using GalriVo.Utility;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Runtime description of one entered level (rewards, boss flag, difficulty entries and the
	/// waves to play), filled by LevelSystem.BuildCurrentLevel.
	/// </summary>
	[Serializable]
	public class LevelInfo
	{
		public uint ID;
		public string Name;
		public int StoryID;
		public uint Experience;
		public uint Gold;
		public bool HasBoss;
		public float StartDifficulty;
		public float CurrentDifficulty;
		public List<WaveInfo> WaveList;
		public List<DifficultyInfo> DifficultyInfoList;
		public int StartWaveIndex;


		#region Constructor

		/// <summary>
		/// Both lists start empty, so callers can add entries without null checks.
		/// </summary>
		public LevelInfo()
		{
			WaveList = new List<WaveInfo>(4);
			DifficultyInfoList = new List<DifficultyInfo>(4);
		}

		/// <summary>
		/// Each wave and difficulty entry is cloned into new lists, so editing the copy's waves or
		/// difficulties leaves the source's entries untouched.
		/// </summary>
		public LevelInfo(LevelInfo rhs)
		{
			this.ID = rhs.ID;
			this.Name = rhs.Name;
			this.StoryID = rhs.StoryID;
			this.Experience = rhs.Experience;
			this.Gold = rhs.Gold;
			this.HasBoss = rhs.HasBoss;

			// when wave is changed, a new instance should be new.
			WaveList = new List<WaveInfo>();
			foreach(WaveInfo wf in rhs.WaveList)
			{
				WaveList.Add(wf.Clone());
			}

			// when difficulty is changed, a new instance should be new.
			DifficultyInfoList = new List<DifficultyInfo>();
			foreach(DifficultyInfo di in rhs.DifficultyInfoList)
			{
				DifficultyInfoList.Add(di.Clone());
			}
			this.StartWaveIndex = rhs.StartWaveIndex;
		}

		public LevelInfo Clone()
		{
			return new LevelInfo(this);
		}
		
		#endregion
	}

	public class LevelSystem : MonoBehaviour, IPacketProcessable
	{
		/// <summary>
		/// Monday-first order used by ResolveWeekID: a day's position plus one gives 1 for Monday
		/// through 7 for Sunday.
		/// </summary>
		private static DayOfWeek[] DAY_OF_WEEK = new DayOfWeek[]
			{
				DayOfWeek.Monday,
				DayOfWeek.Tuesday,
				DayOfWeek.Wednesday,
				DayOfWeek.Thursday,
				DayOfWeek.Friday,
				DayOfWeek.Saturday,
				DayOfWeek.Sunday
			};

		#region Properties
        public string TutorialID
        {
            get { return TutorialLauncher.TutorialID; }
        }
        /// <summary>
        /// Compares the composed LevelID with the tutorial's ID; an incomplete selection gives an
        /// empty LevelID here.
        /// </summary>
        public bool IsTutorialLevel
        {
            get { return LevelID.Equals(TutorialID); }
        }
		public LevelFlowContent.LevelLand Land;
		public LevelFlowContent.LevelFaction Faction;
		public LevelFlowContent.LevelAct Act;
		public LevelFlowContent.LevelDetail Level;

		/// <summary>
		/// Joins the land and faction IDs, e.g. land 1 and faction 2 give "1-2"; empty until both
		/// nodes are set.
		/// </summary>
		public string FactionID
		{
			get
			{
				if (Land != null && Faction != null) {
					return string.Format("{0}-{1}", Land.id, Faction.id);
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Extends FactionID with the act, e.g. "1-2-3"; empty unless land, faction and act are all
		/// set.
		/// </summary>
		public string ActID
		{
			get
			{
				if (Land != null && Faction != null && Act != null) {
					return string.Format("{0}-{1}", FactionID, Act.id);
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// The getter gives land-faction-act-level, e.g. "1-2-3-4", and is empty unless all four
		/// nodes are set. The setter resolves each node by searching inside the node above it. A
		/// part missing from the string leaves that node and the ones below it unchanged. A failed
		/// search sets the node to null, and that skips every deeper search. With no flow content
		/// loaded, Land keeps its previous value.
		/// </summary>
		public string LevelID
		{
			get
			{
				if (IsValidLevel) {
					return string.Format("{0}-{1}", ActID, Level.id);
				}
				return string.Empty;
			}
			set
			{
				int land, faction, act, level;
				if (ExtractLevel(value, out land, out faction, out act, out level)) {
					if (land != -1) {
                        var flow = ContentManager.Instance.GetLevelFlowContent();
                        if (flow != null) {
                            Land = flow.lands.Find(delegate(LevelFlowContent.LevelLand each) { return land == each.id; });
                        }
					}
					if (faction != -1 && Land != null) {
						Faction = Land.factions.Find(delegate(LevelFlowContent.LevelFaction each) { return faction == each.id; });
					}
					if (act != -1 && Faction != null) {
						Act = Faction.acts.Find(delegate(LevelFlowContent.LevelAct each) { return act == each.id; });
					}
					if (level != -1 && Act != null) {
						Level = Act.levels.Find(delegate(LevelFlowContent.LevelDetail each) { return level == each.id; });
					}
				}
			}
		}

		/// <summary>
		/// Looks up content by Level.id alone; null when the selection is incomplete.
		/// </summary>
		public LevelContent LevelContent
		{
			get
			{
				if (IsValidLevel) {
					return ContentManager.Instance.GetLevelContent(Level.id);
				}
				return null;
			}
		}

		public bool IsValidLevel
		{
			get
			{
				return Land != null && Faction != null && Act != null && null != Level;
			}
		}

        /// <summary>
        /// Reads Level.id without checking IsValidLevel, so a level must be selected first;
        /// HasEndStory has the same requirement.
        /// </summary>
        public bool HasBeginStory
        {
            get
            {
                return ContentManager.Instance.IsResourceExists(ContentManager.Instance.GetLevelBeginStoryName(Level.id));
            }
        }
        public bool HasEndStory
        {
            get
            {
                return ContentManager.Instance.IsResourceExists(ContentManager.Instance.GetLevelEndStoryName(Level.id));
            }
        }

		/// <summary>
		/// Floors the current Difficulty, e.g. 2.7 gives 2.
		/// </summary>
		public int IntDifficulty
		{
			get
			{
				return Mathf.FloorToInt(Difficulty);
			}
		}

        /// <summary>
        /// Falls back to 0 when no config content is loaded; the coin rate below does the same.
        /// </summary>
        public float LevelContinueDecreaseDifficultyValue
        {
            get
            {
                if (ContentManager.Instance.ConfigContent != null) {
                    return ContentManager.Instance.ConfigContent.levelContinueDecreaseValue;
                }
                return 0;
            }
        }

        public float LevelContinueDecreaseCoinRate
        {
            get
            {
                if (ContentManager.Instance.ConfigContent != null) {
                    return ContentManager.Instance.ConfigContent.levelContinueDecreaseCoinRate;
                }
                return 0;
            }
        }
		#endregion

		private LevelSystem()
		{
		}

		private static LevelSystem m_Instance = null;

		public bool Initialize()
		{
			return true;
		}

        /// <summary>
        /// Finds the first progress entry for this faction inside the current Land. The faction
        /// shows once the player's progress index has reached that entry, e.g. first entry 5 with
        /// progress 7 gives true. Land must be set.
        /// </summary>
        public bool CanShowTheFaction(int factionID)
        {
            LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
            if (flow != null) {
                int compared = flow.progress.FindIndex(delegate(LevelFlowContent.LevelProgress each_id) {
                    return (each_id.landID == this.Land.id && each_id.factionID == factionID);
                });
                return compared >= 0 && compared <= PlayerSystem.Instance.PlayerInfo.LevelProgress;
            }
            return false;
        }

		/// <summary>
		/// Uses the act's last progress entry inside the current land and faction. If the player is
		/// past that entry, the act is finished. If the player is exactly on it, the answer is that
		/// level's cleared flag from the status map, and false when the map has no entry. Acts
		/// still ahead of progress, or not in the list, give false.
		/// </summary>
		public bool IsFinishedAct(int actID)
		{
			LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
			if (flow != null && Land != null && Faction != null) {
				int compared = flow.progress.FindLastIndex(delegate(LevelFlowContent.LevelProgress each_id) {
					return (each_id.landID == this.Land.id && each_id.factionID == this.Faction.id && each_id.actID == actID);
				});
				if (compared >= 0 && compared <= PlayerSystem.Instance.PlayerInfo.LevelProgress) {
					if (compared == PlayerSystem.Instance.PlayerInfo.LevelProgress) {
						LevelFlowContent.LevelProgress progress = flow.progress[compared];
						bool isCleared = false;
						if (m_LevelStatus.TryGetValue(ComposeLevelID(progress.landID, progress.factionID, progress.actID, progress.levelID), out isCleared)) {
							return isCleared;
						}
					} else {
						return true;
					}
				}
			}
			return false;
		}

        /// <summary>
        /// Compares only the faction ID of the player's current progress entry, not its land; false
        /// when the progress index is past the end of the list.
        /// </summary>
        public bool IsCurrentProgressFaction(int factionID)
        {
            LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
            if (flow != null && flow.progress != null && flow.progress.Count > PlayerSystem.Instance.PlayerInfo.LevelProgress) {
                LevelFlowContent.LevelProgress progress = flow.progress[PlayerSystem.Instance.PlayerInfo.LevelProgress];
                if (progress != null) {
                    return progress.factionID == factionID;
                }
            }
            return false;
        }

		/// <summary>
		/// Maps a level ID (land-faction-act-level) to its cleared flag. Instance creates it empty,
		/// and each level status reply replaces it whole.
		/// </summary>
		private Dictionary<string, bool> m_LevelStatus;
		/// <summary>
		/// True when the level appears in the progress list at or before the player's index.
		/// Entries before the index count as cleared; the entry at the index takes its flag from
		/// the status map and stays false when absent. E.g. entry 4 with progress 6 gives true and
		/// cleared, entry 6 with progress 6 depends on the map, and entry 8 gives false.
		/// </summary>
		public bool IsInLevelProgress(int landID, int factionID, int actID, int levelID, out bool isCleared)
		{
			isCleared = false;
			LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
			if (flow != null) {
				int compared = flow.progress.FindIndex(delegate(LevelFlowContent.LevelProgress each_id) {
						return (each_id.landID == landID && each_id.factionID == factionID && each_id.actID == actID && each_id.levelID == levelID);
					});
				if (compared >= 0 && compared <= PlayerSystem.Instance.PlayerInfo.LevelProgress) {
					if (compared < PlayerSystem.Instance.PlayerInfo.LevelProgress) {
						isCleared = true;
					} else {
                        m_LevelStatus.TryGetValue(string.Format("{0}-{1}-{2}-{3}", landID, factionID, actID, levelID), out isCleared);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Land, Faction and Act must be selected. A level in an always-open faction, or on the
		/// reached progress path, is shown. Otherwise the first unlock rule whose target is this
		/// level decides: the level shows only if that rule's source level is cleared. A level with
		/// no matching rule stays hidden.
		/// </summary>
		public bool CanShowTheLevel(int levelID)
		{
			if (LevelSystem.Instance.Faction.alwaysOpen) {
				return true;
			}
			bool isCleared = false;
			if (IsInLevelProgress(Land.id, Faction.id, Act.id, levelID, out isCleared)) {
				return true;
			}
			LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
			if (flow != null) {
				foreach(LevelFlowContent.UnlockLevel unlock in flow.unlockList) {
					if (unlock.target.landID == Land.id && unlock.target.factionID == Faction.id && unlock.target.actID == Act.id && unlock.target.levelID == levelID) {
						string id = string.Format("{0}-{1}-{2}-{3}", unlock.source.landID, unlock.source.factionID, unlock.source.actID, unlock.source.levelID);
						// A source on the progress path is judged by its position there; any other
						// source is judged by its status map entry.
						if (IsInLevelProgress(unlock.source.landID, unlock.source.factionID, unlock.source.actID, unlock.source.levelID, out isCleared)) {
							return isCleared;
						} else if (m_LevelStatus.TryGetValue(id, out isCleared)) {
							return isCleared;
						} else {
							return false;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// DayOfWeek itself numbers Sunday as 0, so this remaps it to 1 for Monday through 7 for
		/// Sunday; -1 is reached only for a value outside the seven days.
		/// </summary>
		private static int ResolveWeekID(DayOfWeek week)
		{
			for(int i = 0; i < DAY_OF_WEEK.Length; i ++) {
				if (DAY_OF_WEEK[i] == week) {
					return i + 1;
				}
			}
			return -1;
		}

		/// <summary>
		/// True while the shifted server time lies inside the trigger's overall start and end
		/// dates, both inclusive; the repeating checks below require this first.
		/// </summary>
		private static bool IsValidTrigger(LevelFlowContent.LevelActTrigger trigger)
		{
			DateTime nowDate = GetNowDate(trigger);
			DateTime startDate = GetStartDate(trigger);
			DateTime endDate = GetEndDate(trigger);
			return (startDate <= nowDate && nowDate <= endDate);
		}

		/// <summary>
		/// Builds the start from the start date, plus GetHour hours, plus the start minutes, and
		/// logs the raw hour and minute.
		/// </summary>
		private static DateTime GetStartDate(LevelFlowContent.LevelActTrigger trigger)
		{
			Debug.Log(string.Format("!!!!! GetStartDate : {0}-{1} ", trigger.startHours, trigger.startMinutes));
			return new DateTime(trigger.startYear, trigger.startMonth, trigger.startDay).AddHours(GetHour(trigger)).AddMinutes(trigger.startMinutes);
		}

		private static DateTime GetEndDate(LevelFlowContent.LevelActTrigger trigger)
		{
			Debug.Log(string.Format("!!!!! GetEndDate : {0}-{1} ", trigger.endHours, trigger.endMinutes));
			return new DateTime(trigger.endYear, trigger.endMonth, trigger.endDay).AddHours(GetHour(trigger, true)).AddMinutes(trigger.endMinutes);
		}

		/// <summary>
		/// An hour outside 0-23 becomes 0, and then the trigger's timezone is added. E.g. hour 25
		/// with timezone 9 gives 9, and hour 20 with timezone -3 gives 17. GetNowDate adds the same
		/// timezone to server time, so both sides of each comparison carry the same shift.
		/// </summary>
		private static int GetHour(LevelFlowContent.LevelActTrigger trigger, bool isEnd = false)
		{
			int hour = trigger.startHours;
			if (isEnd) {
				hour = trigger.endHours;
			}
			if (hour < 0 || hour >= 24) {
				hour = 0;
			}
			return hour + trigger.timezone;
		}

		private static DateTime GetNowDate(LevelFlowContent.LevelActTrigger trigger)
		{
			return ServerTimeSystem.CurrentServerTime.AddHours(trigger.timezone);
		}

		/// <summary>
		/// One-off window: true when now lies between start and end inclusive, with remainTime set
		/// to the time left until the end. Outside the window, remainTime keeps the value passed
		/// in.
		/// </summary>
		public static bool IsWithinGivenTimeRange(LevelFlowContent.LevelActTrigger trigger, ref TimeSpan remainTime)
		{
			DateTime nowDate = GetNowDate(trigger);
			DateTime startDate = GetStartDate(trigger);
			DateTime endDate = GetEndDate(trigger);
			if (startDate <= nowDate && nowDate <= endDate) {
				remainTime = endDate - nowDate;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the latest window that has opened from the start time of day plus the duration,
		/// and clips it to the overall end date. For example, start 20:00 with a 3h duration runs
		/// until 23:00 today, and start 22:00 with 5h still runs at 01:00 the next day.
		/// </summary>
		public static bool IsWithinGivenEveryDayTimeRange(LevelFlowContent.LevelActTrigger trigger, ref TimeSpan remainTime)
		{
			bool isWithin = false;
			// Nothing opens outside the trigger's overall start and end dates.
			if (IsValidTrigger(trigger)) {
				DateTime nowDate = GetNowDate(trigger);
				DateTime startDate = GetStartDate(trigger);
				// Only the hour and minute of the shifted start date are used, applied to today's
				// date.
				DateTime startTime = nowDate.Date.AddHours(startDate.Hour).AddMinutes(startDate.Minute);
				if (startTime > nowDate) {
					startTime = startTime.AddDays(-1);
				}
				DateTime endTime = startTime.AddHours(trigger.durationHours).AddMinutes(trigger.durationMinutes);
				DateTime endDate = GetEndDate(trigger);
				if (endTime > endDate) {
					endTime = endDate;
				}
				isWithin = (startTime <= nowDate && nowDate <= endTime);
				if (isWithin) {
					remainTime = endTime - nowDate;
				}
			}
			return isWithin;
		}

		/// <summary>
		/// trigger.value is the start weekday (1 = Monday). diff is the number of days since the
		/// most recent such day. For example, if today is Wednesday (3) and value is 1, diff is 2,
		/// so the window opened two days ago at its start time and still counts until that time plus
		/// the duration has passed.
		/// </summary>
		public static bool IsWithinGivenWeekTimeRange(LevelFlowContent.LevelActTrigger trigger, ref TimeSpan remainTime)
		{
			bool isWithin = false;
			if (IsValidTrigger(trigger)) {
				DateTime nowDate = GetNowDate(trigger);
				int week = ResolveWeekID(nowDate.DayOfWeek);
				// E.g. today Monday (1) with value 5 gives -4, which wraps to 3 days back to
				// Friday.
				int diff = week - (int)trigger.value;
				if (diff < 0) {
					diff += 7;
				}
				// Quick filter on whole days that ignores minutes. With diff 3, durationHours must
				// be at least 48 to reach the exact check, so 30 is rejected here. A diff of 0
				// always passes.
				if ((diff - 1) * 24 <= trigger.durationHours) {
					DateTime startDate = GetStartDate(trigger);
					DateTime startTime = nowDate.Date.AddDays(-diff);
					startTime = startTime.AddHours(startDate.Hour).AddMinutes(startDate.Minute);
					DateTime endTime = startTime.AddHours(trigger.durationHours).AddMinutes(trigger.durationMinutes);
					DateTime endDate = GetEndDate(trigger);
					if (endTime > endDate) {
						endTime = endDate;
					}
					isWithin = (startTime <= nowDate && nowDate <= endTime);
					if (isWithin) {
						remainTime = endTime - nowDate;
					}
				}
			}
			return isWithin;
		}

		/// <summary>
		/// trigger.value is the day of the month. A day that does not exist in the current month,
		/// such as 31 in April, never matches.
		/// </summary>
		public static bool IsWithinGivenDayTimeRange(LevelFlowContent.LevelActTrigger trigger, ref TimeSpan remainTime)
		{
			bool isWithin = false;
			if (IsValidTrigger(trigger)) {
				DateTime nowDate = GetNowDate(trigger);
				DateTime startDate = GetStartDate(trigger);
				if ((int)(trigger.value) > DateTime.DaysInMonth(nowDate.Year, nowDate.Month)) {
					return false;
				}
				// Only the current month's occurrence is tried: the window starts on that day at
				// the start date's hour and minute.
				DateTime startTime = new DateTime(nowDate.Year, nowDate.Month, (int)(trigger.value)).AddHours(startDate.Hour).AddMinutes(startDate.Minute);
				DateTime endTime = startTime.AddHours(trigger.durationHours).AddMinutes(trigger.durationMinutes);
				DateTime endDate = GetEndDate(trigger);
				if (endTime > endDate) {
					endTime = endDate;
				}
				isWithin = (startTime <= nowDate && nowDate <= endTime);
				if (isWithin) {
					remainTime = endTime - nowDate;
				}
			}
			return isWithin;
		}

		/// <summary>
		/// For a challenge act, the first one-off trigger whose window holds now decides through
		/// its state flag. Any other act, or a challenge act with no matching trigger, falls back
		/// to defaultOpen. A null act gives false.
		/// </summary>
		public bool CanShowChallengeLevel(LevelFlowContent.LevelAct act)
		{
			if (act != null && act.type == (int) LevelFlowAct.ActType.CHALLENGE) {
				for (int i = 0; i < act.triggers.Count; i ++) {
					LevelFlowContent.LevelActTrigger trigger = act.triggers[i];
					if (trigger.mode == (int)LevelFlowContent.LevelActTrigger.TriggerMode.ONLY_ONE_TIME) {
						DateTime nowDate = GetNowDate(trigger);
						DateTime startDate = GetStartDate(trigger);
						DateTime endDate = GetEndDate(trigger);
						if (startDate <= nowDate && nowDate <= endDate) {
							return trigger.state;
						}
					}
				}
			}
			return act != null && act.defaultOpen;
		}

		/// <summary>
		/// In an always-open faction, the act's triggers are tried in order. The first one whose
		/// window holds now is returned in conditionTrigger and decides through its state; if none
		/// matches, defaultOpen decides. In other factions the act shows once the player reaches
		/// its first progress entry, and an act outside the progress list always shows. Faction
		/// must be set, and Land as well on the progress path.
		/// </summary>
		public bool CanShowTheAct(LevelFlowContent.LevelAct act, out LevelFlowContent.LevelActTrigger conditionTrigger)
		{
			conditionTrigger = null;
			if (act == null) {
				return false;
			}
			if (LevelSystem.Instance.Faction.alwaysOpen) {
				LevelFlowContent.LevelActTrigger trigger = null;
				for(int i = 0; i < act.triggers.Count; i ++) {
					LevelFlowContent.LevelActTrigger each = act.triggers[i];
					TimeSpan remainTime = new TimeSpan();
					if (act.type == (int) LevelFlowAct.ActType.CHALLENGE && each.mode == (int) LevelFlowContent.LevelActTrigger.TriggerMode.ONLY_ONE_TIME) {
						DateTime nowDate = GetNowDate(each);
						DateTime startDate = GetStartDate(each);
						DateTime endDate = GetEndDate(each);
						// A challenge one-off window stays open for challengeLastTime extra hours
						// past its end date, e.g. an 18:00 end plus 2 gives 20:00.
						endDate += new TimeSpan(ContentManager.Instance.GetLevelFlowContent().challengeLastTime, 0, 0);
						if (startDate <= nowDate && nowDate <= endDate) {
							trigger = each;
							remainTime = endDate - nowDate;
							break;
						}
					} else {
						if (each.mode == (int)LevelFlowContent.LevelActTrigger.TriggerMode.ONLY_ONE_TIME) {
							if (IsWithinGivenTimeRange(each, ref remainTime)) {
								trigger = each;
								break;
							}
						} else if (each.mode == (int)LevelFlowContent.LevelActTrigger.TriggerMode.EVERYDAY) {
							if (IsWithinGivenEveryDayTimeRange(each, ref remainTime)) {
								trigger = each;
								break;
							}
						} else if (each.mode == (int)LevelFlowContent.LevelActTrigger.TriggerMode.WEEK) {
							if (IsWithinGivenWeekTimeRange(each, ref remainTime)) {
								trigger = each;
								break;
							}
						} else if (each.mode == (int)LevelFlowContent.LevelActTrigger.TriggerMode.MONTH) {
							if (IsWithinGivenDayTimeRange(each, ref remainTime)) {
								trigger = each;
								break;
							}
						}
					}
				}
				if (trigger != null) {
					conditionTrigger = trigger;
					return trigger.state;
				}
				return act.defaultOpen;
			} else {
				LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
				if (flow != null) {
					int compared = flow.progress.FindIndex(delegate(LevelFlowContent.LevelProgress each_id) {
							return (each_id.landID == this.Land.id && each_id.factionID == this.Faction.id && each_id.actID == act.id);
						});
					if (compared >= 0) {
						return compared <= PlayerSystem.Instance.PlayerInfo.LevelProgress;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prefixes the selected act's ID, e.g. act "1-2-3" and level 4 give "1-2-3-4"; returns the
		/// empty string when no act is selected.
		/// </summary>
		public string ComposeLevelID(int levelID)
		{
			string id = ActID;
			if (!string.IsNullOrEmpty(id)) {
				id = string.Format("{0}-{1}", id, levelID);
			}
			return id;
		}

		/// <summary>
		/// Created on first access. A new GameObject carries the component, which gets an empty
		/// status map, is added to the manager list, survives scene loads and is registered for
		/// server packets. Every later access returns that same instance.
		/// </summary>
		public static LevelSystem Instance
		{
			get
			{
				if (null == m_Instance)
				{
					GameObject obj = new GameObject("LevelSystem");
					m_Instance = obj.AddComponent<LevelSystem>();
					m_Instance.m_LevelStatus = new Dictionary<string, bool>(16);
					ManagerList.Instance.AddInToList(obj);
					DontDestroyOnLoad(obj);
					PacketActionManager.Instance.Register(m_Instance);
				}
				return m_Instance;
			}
		}
		
		public int Priority
		{
			get { return PacketActionManager.Process_Priority_LOW; }
		}
		
		/// <summary>
		/// Rebuilds the status map from a level status reply, taking played events first and then
		/// branch progress entries. When a new story was played, the level at the player's progress
		/// index is added as not cleared. Dictionary.Add throws on an ID already present, including
		/// one repeated across the lists.
		/// </summary>
		public void Process(ServerRepliedPacketGroup group)
		{
			if (null == group)
				return;

            if(group.Contains<ReplyLevelStatus>())
            {
                ReplyLevelStatus ack = group.ReplyPacket<ReplyLevelStatus>();
				int n = ack.Data.EventPlayed.Count;
				m_LevelStatus = new Dictionary<string, bool>(n + 1);
				for(int i = 0; i < n; i ++) {
					EventPlayedSchema data = ack.Data.EventPlayed[i];
					m_LevelStatus.Add(data.ID, data.IsClear);
				}
				for(int i = 0; i < ack.Data.BranchProgress.Count; i ++) {
					EventPlayedSchema data = ack.Data.BranchProgress[i];
					m_LevelStatus.Add(data.ID, data.IsClear);
				}
				if (ack.Data.NewStoryPlayed) {
					LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
					// Adds the entry only when the progress index still lies inside the list.
					if (flow != null && PlayerSystem.Instance.PlayerInfo.LevelProgress < flow.progress.Count) {
						LevelFlowContent.LevelProgress entry = flow.progress[PlayerSystem.Instance.PlayerInfo.LevelProgress];
						m_LevelStatus.Add(ComposeLevelID(entry.landID, entry.factionID, entry.actID, entry.levelID), false);
					}
				}
            }
		}

		public bool DeserializeEpisodeData(string data)
		{
			return true;
		}

		/// <summary>
		/// Stores the reply and resets analytics. It then selects the level through the LevelID
		/// setter, which must happen before Level.id is read. Difficulties are built before
		/// monsters are set up because SetupMonsters takes that list. When content or a wave
		/// pattern is missing, it logs and returns, leaving CurrentLevel with whatever had been
		/// filled so far.
		/// </summary>
		public void BuildCurrentLevel(ReplyEnterLevelSchema data)
		{
			if (null != data)
			{
                LevelData = data;

				ResetAnalyticsData();
				CurrentLevel = new LevelInfo();

                LevelID = data.ID;
                LevelContent content = ContentManager.Instance.GetLevelContent(Level.id);
				if (null == content)
				{
					Debug.LogError(string.Format("Couldn't load level content!!! id = {0}", data.ID));
					return;
				}
				CurrentLevel.ID = (uint)Level.id;
				CurrentLevel.Name = content.baseContent.name;
				CurrentLevel.Experience = data.Experience;
				CurrentLevel.Gold = data.Gold;
				CurrentLevel.HasBoss = content.hasBoss;
				
				// setup current level difficulty list
				CurrentLevel.DifficultyInfoList = new List<DifficultyInfo>(content.difficultList.Count);
				for(int i = 0; i < content.difficultList.Count; ++i)
				{
					DifficultyInfo di = new DifficultyInfo(content.difficultList[i]);
					CurrentLevel.DifficultyInfoList.Add(di);
				}
				CurrentLevel.WaveList = new List<WaveInfo>(data.WaveList.Count);
				
				// update monster info
				MonsterSystem.Instance.SetupMonsters(content.enemyList, CurrentLevel.DifficultyInfoList);
				
				foreach(WaveInfoSchema waveInfoNode in data.WaveList)
				{
					WaveInfo wave = new WaveInfo();
					LevelContent.PatternProperty pattern = null;
					// Each server wave is matched to a content pattern by ID, and the first match
					// wins.
					for(int i = 0; i < content.patternList.Count; i ++) {
						if (content.patternList[i].id == waveInfoNode.ID) {
							pattern = content.patternList[i];
							break;
						}
					}
					if (null == pattern)
					{
						Debug.LogError(string.Format("Couldn't find wave pattern!!! id={0}", waveInfoNode.ID));
						return;
					}
					wave.ID = waveInfoNode.ID;
					
					// Background and effect come from the pattern's linked scene and stay unset
					// when that scene has no image or content.
					string imageName = ContentManager.Instance.GetSceneImageName(pattern.linkSceneID);
					if (!string.IsNullOrEmpty(imageName))
					{
						wave.BackgroundList = new List<string>(1);
						wave.BackgroundList.Add(imageName);
					}
					
					SceneContent sceneContent = ContentManager.Instance.GetSceneContent(pattern.linkSceneID);
					if (null != sceneContent)
					{
						wave.EffectName = sceneContent.effect;
					}
					wave.MonsterList = new List<WaveInfo.Monster>(pattern.waveEnemyList.Count);
					for(int i = 0; i < pattern.waveEnemyList.Count; i ++)
					{
						LevelContent.PatternProperty.WaveEnemyProperty enemy = pattern.waveEnemyList[i];
						WaveInfo.Monster monster = new WaveInfo.Monster(enemy);
						// Drop map entries are matched to monsters by position in the pattern's
						// enemy list, so Index 0 feeds the first enemy. Drops are added only when
						// the monster already has a drop list.
						if (null != waveInfoNode.MonsterDropMap)
						{
							foreach(MonsterDropMapSchema mapNode in waveInfoNode.MonsterDropMap)
							{
								if (mapNode.Index == i)
								{
									foreach(DifficultyDropMapSchema difficultyPointNode in mapNode.DifficultyDropMap)
									{
										if (null != monster.MonsterDropList)
										{
											monster.MonsterDropList.Add(difficultyPointNode);
										}
									}
								}
							}
						}
						wave.MonsterList.Add(monster);
					}
					
					CurrentLevel.WaveList.Add(wave);
				}
			}
		}

        /// <summary>
        /// Splits on dashes and assigns the first four parts in order, so "1-2" yields land 1,
        /// faction 2, and -1 for act and level. Parts after the fourth are parsed but ignored. Each
        /// part goes through int.Parse, which throws on non-numeric text. Returns false only for
        /// null or empty input.
        /// </summary>
        bool ExtractLevel(string levelID, out int land, out int faction, out int act, out int level)
        {
            land = faction = act = level = -1;
            if (!string.IsNullOrEmpty(levelID)) {
                string[] idStrings = levelID.Split(new char[] { '-' });
                for(int i = 0; i < idStrings.Length; i ++) {
                    int id = int.Parse(idStrings[i]);
                    if (0 == i) {
                        land = id;
                    } else if (1 == i) {
                        faction = id;
                    } else if (2 == i) {
                        act = id;
                    } else if (3 == i) {
                        level = id;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// index is the level's position in the progress list; it is -1 when the level is absent or
        /// the flow isn't loaded.
        /// </summary>
        public bool IsProgressLevel(string levelID, out int index)
        {
            int land, faction, act, level;
            index = -1;
            if (ExtractLevel(levelID, out land, out faction, out act, out level)) {
                LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
                if (flow != null) {
                    index = flow.progress.FindIndex(delegate(LevelFlowContent.LevelProgress each_id) {
                        return (each_id.landID == land && each_id.factionID == faction && each_id.actID == act && each_id.levelID == level);
                    });
                    return index >= 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the selected level, as cleared by default.
        /// </summary>
        public void UpdateCurrentLevelStatus(bool isCleared = true)
        {
            UpdateLevelStatus(LevelID, isCleared);
        }

        /// <summary>
        /// Clearing is sticky: the new flag is ORed in, so a stored true stays true after a later
        /// false. Unknown IDs are added, and the default here is not cleared.
        /// </summary>
        public void UpdateLevelStatus(string levelID, bool isCleared = false)
        {
            if (null != m_LevelStatus) {
                if (m_LevelStatus.ContainsKey(levelID)) {
                    m_LevelStatus[levelID] |= isCleared;
                } else {
                    m_LevelStatus.Add(levelID, isCleared);
                }
            }
        }

		public bool HasPlayed(int levelID, out bool isCleared)
		{
			return HasPlayed(ComposeLevelID(levelID), out isCleared);
		}

		/// <summary>
		/// Progress entries before the player's index count as played and cleared. Otherwise the
		/// status map decides, and an ID with no entry gives false.
		/// </summary>
		public bool HasPlayed(string levelID, out bool isCleared)
		{
			isCleared = false;
            int compared = -1;
			if (IsProgressLevel(levelID, out compared) && compared < PlayerSystem.Instance.PlayerInfo.LevelProgress) {
				isCleared = true;
				return true;
			}
			if (m_LevelStatus.TryGetValue(levelID, out isCleared)) {
				return true;
			}
			return false;
		}

        #region level operation
        /// <summary>
        /// With a begin-story resource, this sets the story system up for a pre-gameplay story and
        /// loads StoryScene; otherwise it loads GamePlay directly. It does nothing without a valid
        /// selection.
        /// </summary>
        public void Play()
        {
            if (IsValidLevel)
            {
                string beginStory = ContentManager.Instance.GetLevelBeginStoryName(Level.id);
                if (ContentManager.Instance.IsResourceExists(beginStory))
                {
                    StorySystem.Instance.IsStoryBeforeGamePlay = true;
                    StorySystem.Instance.IsStartFromStoryScene = false;
                    StorySystem.Instance.StoryName = beginStory;
                    Application.LoadLevel("StoryScene");
                }
                else
                {
                    Application.LoadLevel("GamePlay");
                }
            }
        }
        #endregion

        /// <summary>
        /// True only when every level of the selected act has a cleared entry in the status map;
        /// progress position is not consulted. An act with no levels gives true.
        /// </summary>
        public bool IsFinishedCurrentAct()
        {
            if (IsValidLevel) {
                for(int i = 0; i < Act.levels.Count; i ++) {
                    bool isCleared = false;
                    if (!m_LevelStatus.TryGetValue(ComposeLevelID(Act.levels[i].id), out isCleared) || !isCleared) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always true for the tutorial. Otherwise true only when the selected level is the
        /// player's current progress entry and is also the act's last entry in the progress list.
        /// </summary>
        public bool IsTheConditionToGoToMapPage
        {
            get
            {
                if (IsTutorialLevel)
                    return true;

                if ( IsValidLevel) {
                    int index = -1;
                    if (IsProgressLevel(LevelID, out index) && index == PlayerSystem.Instance.PlayerInfo.LevelProgress) {
	                    LevelFlowContent flow = ContentManager.Instance.GetLevelFlowContent();
	                    if (flow != null) {
	                        int compared = flow.progress.FindLastIndex(delegate(LevelFlowContent.LevelProgress each) { return (each.landID == this.Land.id && each.factionID == this.Faction.id && each.actID == this.Act.id); });
	                        return (compared >= 0 && compared == PlayerSystem.Instance.PlayerInfo.LevelProgress);
	                    }
                    }
                }
                return false;
            }
        }

		/// <summary>
		/// Same key format as the status map and the public ComposeLevelID.
		/// </summary>
		private string ComposeLevelID(int land, int faction, int act, int level)
		{
			return string.Format("{0}-{1}-{2}-{3}", land, faction, act, level);
		}

		#region Analytics
		/// <summary>
		/// Called by BuildCurrentLevel so each entered level's counters start at zero.
		/// </summary>
		protected void ResetAnalyticsData()
		{
			ContinueCount = 0;
			TotalHealingAmount = 0;
			TotalDamageAmount = 0;
			TotalDamageTakenAmount = 0;
			SkillMatchCount = 0;
			LeaderSkillCount = 0;
			PlayTime = 0;
		}
		
		public int ContinueCount;
		public uint TotalHealingAmount;
		public uint TotalDamageAmount;
		public uint TotalDamageTakenAmount;
		public uint SkillMatchCount;
		public uint LeaderSkillCount;
		public float PlayTime;

		#endregion
		
		#region LevelManager
		public float StartDifficulty = 1.0f;
		public float Difficulty = 1.0f;
		public float BonusRate = 1.0f;
		public bool IsDynamicDifficultyLevel;
		public int Principal;
		public bool HasMinusedPrincipal;
		public bool IsFinished;
		
		public LevelInfo CurrentLevel;
		public ReplyEnterLevelSchema LevelData;
		
		/// <summary>
		/// difficulty is 1-based, e.g. 1 reads the first entry. Returns false outside
		/// dynamic-difficulty levels, without a current level, or when the value is out of range.
		/// </summary>
		public bool IsLevelDifficultyEnabled(int difficulty)
		{
			if(CurrentLevel != null && IsDynamicDifficultyLevel)
			{
				int index = difficulty - 1;
				if(CurrentLevel.DifficultyInfoList != null && index >= 0 && index < CurrentLevel.DifficultyInfoList.Count)
				{
					return CurrentLevel.DifficultyInfoList[index].Enabled;
				}
			}
			return false;
		}
		
		#endregion
	}
}
