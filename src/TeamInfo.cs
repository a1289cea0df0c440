/*
 * Holds one team as a fixed array of six member slots. Each slot pairs a hero with a chosen
 * ability index and, for a borrowed friend's hero, the friend record. Slot 0 is the leader, and
 * its active skill is the team skill. AssignHero, SwitchMember and the helper methods edit the
 * slots and keep each hero's IsInTeam status in step with all teams in TeamSystem.
 * VerifyTeamDataIsEdited compares the team with the TempTeam snapshot and, when they differ,
 * checks cost, leader, bag ownership, ability range and duplicate heroes; a failure throws a
 * VerifyTeamDataException whose code doubles as a localization key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace GalriVo.Inverse
{
    [Serializable ()]
    public class TeamInfo
    {
        /// <summary>
        /// Snapshot that VerifyTeamDataIsEdited compares against. While it is null, that method
        /// reports no edit and runs no checks.
        /// </summary>
        public TeamInfo TempTeam = null;

		/// <summary>
		/// Number of slots, not number of heroes placed. It is always NumHeroes (6), since the
		/// array is never resized.
		/// </summary>
		public int MemberCount 
		{
			get { 
				return m_Team.Length; 
			} 
		}
        /// <summary>
        /// ItemIDs of the heroes in filled slots, in slot order. Empty or null slots are skipped,
        /// so the list can be shorter than MemberCount.
        /// </summary>
        public List<uint> TeamCharacterIDs {
            get {
                List<uint> ids = new List<uint> (MemberCount);
                for (int i = 0; i < m_Team.Length; ++i) {
                    MemberInfo member = m_Team [i];
                    if (null != member && null != member.Info) {
                        ids.Add (member.Info.ItemID);
                    }
                }
                return ids;
            }
        }

        /// <summary>
        /// Compares ItemID, not GUID, against the given ID across filled slots.
        /// </summary>
        public bool ContainsSameCharacter (uint characterID) {
            for (int i = 0; i < m_Team.Length; ++i) {
                MemberInfo member = m_Team [i];
                if (null != member && null != member.Info) {
                    if (member.Info.ItemID == characterID) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sums as an int and returns the result as a float. Empty slots add 0 through
        /// MemberInfo.HP.
        /// </summary>
        public float TotalHP
        {
            get
            {
                int hp = 0;
                foreach (MemberInfo member in m_Team)
                {
                    if (null != member)
                        hp += member.HP;
                }
                return hp;
            }
        }

        public float TotalPower
        {
            get
            {
                int power = 0;
                foreach (MemberInfo member in m_Team)
                {
                    if (null != member)
                        power += member.Power;
                }
                return power;
            }
        }

        /// <summary>
        /// Largest single member Power, or 0 when no slot holds a hero.
        /// </summary>
        public float MaxPowerOfMember
        {
            get
            {
                int power = 0;
                foreach (MemberInfo member in m_Team)
                {
                    if (null != member && member.Power > power)
                        power = member.Power;
                }
                return power;
            }
        }

        /// <summary>
        /// Helpers are left out, so a borrowed hero never counts toward the player's cost limit
        /// checked in VerifyTeamDataIsEdited.
        /// </summary>
        public float TotalCost
        {
            get
            {
                int cost = 0;
                foreach (MemberInfo member in m_Team)
                {
                    if (null != member && false == member.IsHelper)
                        cost += member.Cost;
                }
                return cost;
            }
        }

        /// <summary>
        /// Slot 0 is the leader. Returns null when that slot is null or empty.
        /// </summary>
        public HeroInfo Leader
        {
            get
            {
                return (m_Team[0] != null) ? m_Team[0].Info : null;
            }
        }

        public HeroActiveSkillInfo TeamSkill
        {
            get
            {
                return (null != Leader) ? Leader.ActiveSkillInfoObject : null;
            }
        }

        /// <summary>
        /// Counts slots holding a hero (non-zero GUID) and allows one slot to be missing. With six
        /// slots, five filled already returns true.
        /// </summary>
        public bool IsFullTeam()
        {
            ulong emptyGUID = 0l;
            int validMemberCount = 0;
            for (int i = 0; i < m_Team.Length; ++i)
            {
                if (null != m_Team[i]
                    && m_Team[i].GUID != emptyGUID)
                {
                    ++validMemberCount; 
                }
            }
            return (validMemberCount >= (m_Team.Length - 1));
        }
        
        /// <summary>
        /// Copies each slot's hero and ability index through AssignHero, so indexes get clamped and
        /// heroes get IsInTeam set. HelperInfo and the helper and switch fields are not copied, so
        /// a helper's hero arrives in the copy as an ordinary member.
        /// </summary>
        public TeamInfo Clone ()
        {
            TeamInfo newTeam = new TeamInfo ();
            for (int i = 0; i < m_Team.Length; ++i)
            {
                if (null != m_Team[i])
                {
                    newTeam.AssignHero(i, m_Team[i].Info, m_Team[i].SelectAbilityIndex);
                }
            }
            return newTeam;
        }

        public enum VerifyExceptionCode
        {
            NONE,
            id_team_check_invalid_cost,
            id_team_check_invalid_ability_index,
            id_team_check_unit_reassign,
            id_team_check_unit_not_existed,
            id_team_check_unit_leader_empty,
        }

        /// <summary>
        /// Carries the code of the failed check. TeamSystem.VerifyEditedTeams fills in TeamIndex
        /// before rethrowing it.
        /// </summary>
        public  class VerifyTeamDataException : Exception
        {
            public VerifyTeamDataException(VerifyExceptionCode code)
            {
                Code = code;
            }
            public VerifyExceptionCode Code { get; private set; }
            public int TeamIndex { get; set; }

            public override string ToString()
            {
                // The enum member's name is passed as the localization key, e.g.
                // id_team_check_invalid_cost.
                return SSLocalization.Instance.GetString(Code.ToString());
            }
        }

        /// <summary>
        /// Returns false without any checks when there is no TempTeam or the slots match it (same
        /// GUIDs and ability indexes). Otherwise it throws on the first failure, checking in this
        /// order: total non-helper cost above the player's cost; leader slot present but empty; a
        /// slot's hero missing from the bag; an ability index above the unlocked one; a GUID held
        /// by more than one slot. When all checks pass, delOriginalData drops the snapshot.
        /// </summary>
        public bool VerifyTeamDataIsEdited(bool delOriginalData)
        {
            bool dataIsEdited = false;
            if (null != TempTeam)
            {
                if (false == IsMemberEqual(TempTeam))
                {
                    if (TotalCost > PlayerSystem.Instance.PlayerInfo.Cost)
                    {
                        throw new VerifyTeamDataException (VerifyExceptionCode.id_team_check_invalid_cost);
                    }
                    else if (null != m_Team [0] && null == m_Team [0].Info)
                    {
                        throw new VerifyTeamDataException (VerifyExceptionCode.id_team_check_unit_leader_empty);
                    }
                    for (int i = 0; i < MemberCount; ++i)
                    {
                        MemberInfo member = GetMemberInfoBySlotIndex(i);
                        if (null != member)
                        {
                            // GUID 0 marks an empty slot and is skipped by both the bag check and
                            // the duplicate count.
                            if (member.GUID > 0 
                                && false == BagSystem.Instance.BagInfoObject.IsHeroExisted(member.GUID))
                            {
                                throw new VerifyTeamDataException(VerifyExceptionCode.id_team_check_unit_not_existed);
                            }
                            else if (member.SelectAbilityIndex > member.AvilableAbilityIndex)
                            {
                                throw new VerifyTeamDataException(VerifyExceptionCode.id_team_check_invalid_ability_index);
                            }
                        }
                        if (null != member && member.GUID > 0)
                        {
                            int findMemberCount = 0;
                            // Counts this GUID across all slots, including the slot itself. A
                            // count of 2 or more means the hero sits in two slots.
                            foreach (MemberInfo memberTmp in m_Team)
                            {
                                if (null != memberTmp && member.GUID == memberTmp.GUID)
                                {
                                    findMemberCount++;
                                }
                            }
                            if (findMemberCount > 1)
                            {
                                throw new VerifyTeamDataException(VerifyExceptionCode.id_team_check_unit_reassign);
                            }
                        }
                    }
                    if (delOriginalData)
                    {
                        TempTeam = null;
                    }
                    dataIsEdited = true;
                }
            }
            return dataIsEdited;
        }

        /// <summary>
        /// Places a friend's leader hero into one slot, trying three places in turn. First, if the
        /// slot remembered by ClearHelper is still an empty MemberInfo, the friend goes there with
        /// the remembered ability index, and both memories are reset to -1. Else, if the last slot
        /// already holds a hero, the first empty MemberInfo gets the friend with ability 0; null
        /// slots are skipped, and nothing happens if no slot is empty. Else the last slot gets the
        /// friend, provided it is not null. E.g. a helper cleared from slot 5 with ability 2
        /// returns to slot 5 with ability 2.
        /// </summary>
        public void AssignHelper(FriendInfo friend)
        {
            if (HelperSlot > -1 && null != m_Team[HelperSlot] && null == m_Team[HelperSlot].Info)
            {
                m_Team[HelperSlot].Info = friend.LeaderHeroInfo;
                m_Team[HelperSlot].HelperInfo = friend;
                m_Team[HelperSlot].SelectAbilityIndex = HelperAbilityIndex;
                HelperSlot = -1;
                HelperAbilityIndex = -1;
            }
            else if (null != m_Team[m_Team.Length - 1] && null != m_Team[m_Team.Length - 1].Info)
            {
                foreach (MemberInfo member in m_Team)
                {
                    if (null != member && null == member.Info)
                    {
                        member.Info = friend.LeaderHeroInfo;
                        member.HelperInfo = friend;
                        member.SelectAbilityIndex = 0;
                        break;
                    }
                }
            }
            else if (null != m_Team[m_Team.Length - 1])
            {
                m_Team[m_Team.Length - 1].Info = friend.LeaderHeroInfo;
                m_Team[m_Team.Length - 1].HelperInfo = friend;
                m_Team[m_Team.Length - 1].SelectAbilityIndex = 0;
            }
        }

        /// <summary>
        /// Only changes helpers whose hero has unlocked that index. Larger values leave them
        /// untouched.
        /// </summary>
        public void SetHelperSkill(int index)
        {
            for (int i = 0; i < m_Team.Length; ++i)
            {
                MemberInfo member = m_Team[i];
                if (null != member && member.IsHelper && index <= member.Info.UnlockAbilityIndex)
                {
                    member.SelectAbilityIndex = index;
                }
            }
        }

        /// <summary>
        /// Empties helper slots without setting the MemberInfo to null, so AssignHelper can refill
        /// the same slot. The slot and its ability index are remembered; with several helpers, the
        /// last one scanned wins.
        /// </summary>
        public void ClearHelper()
        {
            for (int i = 0; i < m_Team.Length; ++i)
            {
                MemberInfo member = m_Team[i];
                if (null != member && member.IsHelper)
                {
                    HelperSlot = i;
                    HelperAbilityIndex = member.SelectAbilityIndex;
                    member.Info = null;
                    member.HelperInfo = null;
                    member.SelectAbilityIndex = 0;
                }
            }
        }

        /// <summary>
        /// A GUID of 0 skips the bag lookup and clears the slot.
        /// </summary>
        public bool AssignHeroByGUID(int slotIndex, ulong guid, int abilityIndex = 0)
        {
            HeroInfo hero = null;
            if (guid != 0)
            {
                hero = BagSystem.Instance.BagInfoObject.GetHeroByGUID(guid);
            }
            return AssignHero(slotIndex, hero, abilityIndex, true);
        }

        /// <summary>
        /// Returns false only for an out-of-range slot. It creates the MemberInfo on demand,
        /// releases the outgoing hero's IsInTeam flag, stores the new hero, clamps the ability
        /// index and marks the new hero as in a team.
        /// </summary>
        public bool AssignHero(int slotIndex, HeroInfo hero, int abilityIndex = 0, bool shouldCheckAbilityIndex = true)
        {
            bool result = false;
            if (slotIndex >= 0 && slotIndex < m_Team.Length)
            {
                if (null == m_Team[slotIndex])
                {
                    m_Team[slotIndex] = new MemberInfo();
                }
                // When a hero leaves the slot, removed or replaced, its IsInTeam flag stays set if
                // another team still holds it.
                if (null != m_Team[slotIndex].Info && hero != m_Team[slotIndex].Info)
                {
                    m_Team[slotIndex].Info.SetStatus(UnitInfo.Status.IsInTeam, false);
                    foreach (TeamInfo team in TeamSystem.Instance.TeamList)
                    {
                        if (team != this && team.ContainsMember(m_Team[slotIndex].Info.GUID))
                        {
                            m_Team[slotIndex].Info.SetStatus(UnitInfo.Status.IsInTeam, true);
                            break;
                        }
                    }
                }
                m_Team[slotIndex].Info = hero;
                // Runs after Info is set, so the limit is the new hero's UnlockAbilityIndex.
                // Asking for 3 with 1 unlocked gives 1; a null hero gives 0; a negative index
                // gives 0.
                if (shouldCheckAbilityIndex)
                {
                    abilityIndex = Mathf.Clamp(abilityIndex, 0, m_Team[slotIndex].AvilableAbilityIndex);
                }
                m_Team[slotIndex].SelectAbilityIndex = abilityIndex;
                if (null != hero)
                {
                    hero.SetStatus(UnitInfo.Status.IsInTeam, true);
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Scans every slot. A GUID of 0 matches any slot holding an empty MemberInfo.
        /// </summary>
        public bool ContainsMember(ulong GUID)
        {
            for (int i = 0; i < MemberCount; ++i)
            {
                MemberInfo member = GetMemberInfoBySlotIndex(i);
                if (null != member && GUID == member.GUID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the index without clamping it to the unlocked range. Returns false for a null or
        /// out-of-range slot.
        /// </summary>
        public bool AssignSelectAbility(int slotIndex, int abilityIndex)
        {
            bool result = false;
            MemberInfo member = GetMemberInfoBySlotIndex(slotIndex);
            if (null != member)
            {
                member.SelectAbilityIndex = abilityIndex;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Swaps two slots only when all of these hold: the indexes differ and are in range; either
        /// both switch limits are -1 or the swap is exactly LimitedSwitchFrom to LimitedSwitchTo (a
        /// half-set limit blocks every swap); and a helper only moves into a slot above 0, unless
        /// both slots hold helpers. Returns true only if slot 0 holds a hero afterwards, but the
        /// swap stays in place even when false. E.g. swapping a hero in slot 0 with empty slot 3
        /// swaps them and returns false.
        /// </summary>
        public bool SwitchMember(int memberAIndex, int memberBIndex)
        {
            bool result = false;
            if (memberAIndex != memberBIndex && memberAIndex > -1 && memberAIndex < m_Team.Length)
            {
                if ((LimitedSwitchFrom > -1 && LimitedSwitchTo > -1 && memberAIndex == LimitedSwitchFrom && LimitedSwitchTo == memberBIndex)
                    || (LimitedSwitchFrom == -1 && LimitedSwitchTo == -1))
                {
                    if (memberBIndex > -1 && memberBIndex < m_Team.Length)
                    {
                        if (((null == m_Team[memberAIndex] || false == m_Team[memberAIndex].IsHelper) && (null == m_Team[memberBIndex] || false == m_Team[memberBIndex].IsHelper))
                            || (null != m_Team[memberAIndex] && m_Team[memberAIndex].IsHelper && memberBIndex > 0)
                            || (null != m_Team[memberBIndex] && m_Team[memberBIndex].IsHelper && memberAIndex > 0))
                        {
                            MemberInfo temp = m_Team[memberAIndex];
                            m_Team[memberAIndex] = m_Team[memberBIndex];
                            m_Team[memberBIndex] = temp;
                            result = (null != m_Team[0] && null != m_Team[0].Info);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// One slot. A null Info marks the slot empty, and a non-null HelperInfo marks a borrowed
        /// friend's hero. The derived values read 0 or null for an empty slot.
        /// </summary>
        [System.Serializable ()]
        public class MemberInfo
        {
            public HeroInfo Info;
            public FriendInfo HelperInfo;
            public MemberInfo()
            {
            }

            public bool IsHelper
            {
                get
                {
                    return (null != HelperInfo);
                }
            }

            public ulong GUID
            {
                get
                {
                    return (Info != null) ? Info.GUID : 0;
                }
            }

			public int SelectAbilityIndex
			{
				get;
				set;
			}

            /// <summary>
            /// Highest ability index the hero has unlocked. It is the upper bound AssignHero clamps
            /// SelectAbilityIndex to.
            /// </summary>
            public int AvilableAbilityIndex
            {
                get
                {
                    return (Info != null) ? Info.UnlockAbilityIndex : 0;
                }
            }

            public HeroAbilityInfo SelectAbility
            {
                get
                {
                    return (null != Info) ? Info.AbilityInfo : null;
                }
            }

            public HeroActiveSkillInfo ActiveSkill
            {
                get
                {
                    return (null != Info) ? Info.ActiveSkillInfoObject : null;
                }
            }

            public List<HeroAbilityInfo> Abilitys
            {
                get
                {
                    return (Info != null) ? Info.AbilityList : null;
                }
            }

            public int HP
            {
                get
                {
                    return (null != Info) ? Info.HP : 0;
                }
            }

            public int Power
            {
                get
                {
                    return (null != Info) ? (int)Info.AllyPower : 0;
                }
            }

            public int Cost
            {
                get
                {
                    return (null != Info) ? Info.Cost : 0;
                }
            }
        }

		/// <summary>
		/// Slot count for every team; slot 0 is the leader.
		/// </summary>
		public static readonly int NumHeroes = 6;
        
        private MemberInfo[] m_Team = new MemberInfo[NumHeroes];

        /// <summary>
        /// Slot and ability index saved by ClearHelper for AssignHelper to restore. -1 means
        /// nothing is saved.
        /// </summary>
        public int HelperSlot = -1;
        public int HelperAbilityIndex = -1;
        /// <summary>
        /// Restricts SwitchMember to one from/to pair. Both at -1 allows any swap.
        /// </summary>
        public int LimitedSwitchFrom = -1;
        public int LimitedSwitchTo = -1;

		public HeroInfo GetHeroBySlotIndex(int slotIndex)
		{
			MemberInfo member = GetMemberInfoBySlotIndex(slotIndex);
			if (null != member) {
				return member.Info;
			}
			return null;
		}

		/// <summary>
		/// Returns null for an out-of-range index as well as for an unset slot.
		/// </summary>
		public MemberInfo GetMemberInfoBySlotIndex(int slotIndex)
		{
			MemberInfo retVal = null;
			if(slotIndex >= 0 && slotIndex < m_Team.Length)
			{
				retVal =  m_Team[slotIndex];
			}
			return retVal;
		}

        /// <summary>
        /// Matches slot by slot on presence, GUID and ability index. A null slot and an empty
        /// MemberInfo count as different.
        /// </summary>
        public bool IsMemberEqual(TeamInfo info)
        {
            bool isEqual = true;
            for (int i = 0; i < m_Team.Length; ++i)
            {
                MemberInfo member = info.GetMemberInfoBySlotIndex(i);
                if ((null == m_Team[i] && null != member)
                    || (null != m_Team[i] && null == member))
                {
                    isEqual = false;
                    break;
                }
                else if (null == m_Team[i] && null == member)
                {
                    continue;
                }
                else if (m_Team[i].GUID != member.GUID
                    || m_Team[i].SelectAbilityIndex != member.SelectAbilityIndex)
                {
                    isEqual = false;
                    break;
                }
            }
            return isEqual;
        }
        /// <summary>
        /// Same test as ContainsMember, run directly over the array.
        /// </summary>
        public bool IsMemberExisted(ulong GUID)
        {
            bool result = false;
            foreach (MemberInfo member in m_Team)
            {
                if (null != member && member.GUID == GUID)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets every slot to null. The heroes' IsInTeam flags are left unchanged.
        /// </summary>
        public void ClearTeamInfo()
        {
            for (int i = 0; i < m_Team.Length; ++i)
            {
                m_Team[i] = null;
            }
        }
    }
}
