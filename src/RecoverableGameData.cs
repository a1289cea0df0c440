/*
 * Captures a running battle into plain serializable fields and later pushes those fields back into
 * the live game, so a level can be resumed. Capture happens at three points: when entry is
 * requested, after the battle scene is running, and when exit is requested. Each capture reads
 * global systems (LevelSystem, BagSystem, TeamSystem, WorldChallengeSystem), the current hero and
 * monster teams, and scene objects found by the names "GameBuilder", "WheelTrigger", "GemPool" and
 * "Rewards". Restore is split into stages that must follow the scene's build order: level settings
 * and hero team first, then values that need the built scene, and monster state last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Protected m_ fields are written only by the Serialize methods here and read back by the
    /// Deserialize methods. Public fields such as MemberList, MonsterList and GemList can also be
    /// set from outside, and each restore step uses whatever they hold at that moment.
    /// </summary>
    [Serializable]
    public class RecoverableGameData
    {
        #region inner data structure
        /// <summary>
        /// One hero slot of the active team, with its equipment. The hero is found again in the bag
        /// by GUID on restore, and its position in MemberList is used as its team slot.
        /// </summary>
        [Serializable]
        public class MemberInfoSaveData
        {
            /// <summary>
            /// Key used by GetHeroByGUID and GetUnitInfoByGUID to find the hero unit that
            /// DeserializeHeroTeam re-adds to the bag.
            /// </summary>
            public ulong GUID;

            /// <summary>
            /// A value of 0 makes the restore loops skip this slot for team assignment and
            /// cooldown.
            /// </summary>
            public uint HeroID;

            public int Level;

            /// <summary>
            /// Restored into both HeroInfo.UnlockAbilityIndex and the TeamInfo.AssignHero call.
            /// </summary>
            public int SelectAbilityIndex;

            /// <summary>
            /// Read from the hero's HeroAbilityComponent; left at 0 when no hero team or hero
            /// object exists at capture time, as in the pre-entry capture.
            /// </summary>
            public float CDTime;

            /// <summary>
            /// Null when the hero had no equipment; DeserializeHeroTeam then re-adds only the hero
            /// unit.
            /// </summary>
            public EquipmentInfoSaveData EquipmentInfo;
        }

        /// <summary>
        /// Snapshot of the selected helper, built from TeamSystem.Instance.CurrentHelper by
        /// SerializeSelectedFriendData.
        /// </summary>
        [Serializable]
        public class FriendInfoSaveData
        {
            public string PlayerName;

            public string PlayerID;

            public string LeaderImage;

            public int LeaderLevel;

            public int PlayerLevel;

            public bool IsFriend;

            /// <summary>
            /// Kept as a TimeSpan copied straight from FriendInfo.LastLoginTime.
            /// </summary>
            public TimeSpan LastLoginTime;

            public uint EquipmentID;

            public int EquipmentLevel;

            /// <summary>
            /// Leaves every field at its default: null strings, zero numbers, false.
            /// </summary>
            public FriendInfoSaveData() { }

            /// <summary>
            /// Copies only when both info and its LeaderHeroInfo exist; if either is null the
            /// object keeps all defaults instead of throwing.
            /// </summary>
            public FriendInfoSaveData(FriendInfo info)
            {
                if (info != null
                    && info.LeaderHeroInfo != null)
                {
                    PlayerID = info.PlayerID;
                    PlayerName = info.PlayerName;
                    PlayerLevel = info.PlayerLevel;
                    // The leader image comes from the leader hero, while the leader level comes
                    // from UnitLevel on the friend itself.
                    LeaderImage = info.LeaderHeroInfo.Image;
                    LeaderLevel = info.UnitLevel;
                    LastLoginTime = info.LastLoginTime;
                    IsFriend = info.IsFriend;
                    EquipmentID = info.EquipmentID;
                    EquipmentLevel = info.EquipmentLevel;
                }
            }
        }

        /// <summary>
        /// State of one monster on the field. Restore pairs it with a live monster by SerialID, not
        /// by list position.
        /// </summary>
        [Serializable]
        public class MonsterInfoSaveData
        {
            public int SerialID;

            /// <summary>
            /// Stored as the HpPropertyComponent ratio and written back through SetRatio; 0 when
            /// the monster had no such component.
            /// </summary>
            public float HPRatio;

            public float ATBRatio;

            public bool Dropped;

            /// <summary>
            /// Skill index and the two counters are captured only when the skill pool has a current
            /// skill; otherwise all three stay 0.
            /// </summary>
            public int SkillIndex;

            public int SkillCallingCounts;

            public int SkillCurrentLoopIndex;

            /// <summary>
            /// Null, never empty, when the monster carried no BuffDebuffComponent; restore checks
            /// for null before rebuilding buffs.
            /// </summary>
            public List<BuffDebuffSaveData> BuffDebuffList;
        }

        /// <summary>
        /// Gem slot state. The gem type is stored as the int value of GemComponent.GemType and cast
        /// back on Apply.
        /// </summary>
        [Serializable]
        public class GemInfoSaveData
        {
            public int AssignedGemType;

            public float RechargeTimeLeft;

            public float ExtraTimeRate;

            public bool IsInUsed;

            public int Total;

            /// <summary>
            /// Needs a non-null component; there is no parameterless constructor, so instances come
            /// only from live gems.
            /// </summary>
            public GemInfoSaveData(GemComponent component)
            {
                AssignedGemType = (int)component.AssignedGemType;
                RechargeTimeLeft = component.RechargeTimeLeft;
                ExtraTimeRate = component.ExtraTimeRate;
                IsInUsed = component.IsUsed;
                Total = component.TotalGem;
            }

            /// <summary>
            /// Hands all five stored values to UpdateGemStatus in one call, so partial restores
            /// don't happen through this path.
            /// </summary>
            public void Apply(GemComponent component)
            {
                component.UpdateGemStatus((GemComponent.GemType)AssignedGemType, RechargeTimeLeft, ExtraTimeRate, IsInUsed, Total);
            }
        }

        /// <summary>
        /// A buff or debuff on a hero team or monster object, holding its timing counters and a
        /// BasicSkillInfo that carries display data plus serialized parameters.
        /// </summary>
        [Serializable]
        public class BuffDebuffSaveData
        {
            public string BuffName;

            public float Interval;

            public int TriggerCounts;

            public BasicSkillInfo SkillInfo;

            public int HasTriggeredCount;

            public bool IsInstantTriggered;

            public float CurrentTime;

            public float Duration;

            public float TotalDeltaTime;

            /// <summary>
            /// Defaults for a fresh entry: interval 5, one trigger, nothing triggered yet.
            /// BuffName, Duration and SkillInfo stay default, and SkillInfo is null.
            /// </summary>
            public BuffDebuffSaveData()
            {
                Interval = 5f;
                TriggerCounts = 1;
                IsInstantTriggered = false;
                CurrentTime = 0f;
                TotalDeltaTime = 0f;
                HasTriggeredCount = 0;
            }

            /// <summary>
            /// Copies timing state directly, builds a new BasicSkillInfo for the icon, effect,
            /// sound and buff flag, and then lets the component write its own parameters.
            /// </summary>
            public BuffDebuffSaveData(BuffDebuffComponent component)
            {
                BuffName = component.BuffName;
                Interval = component.Interval;
                TriggerCounts = component.TriggerCounts;
                SkillInfo = new BasicSkillInfo();
                SkillInfo.BuffIconName = component.BuffIconName;
                SkillInfo.BuffEffectName = component.BuffEffectName;
                SkillInfo.BuffSoundID = component.BuffSoundID;
                SkillInfo.IsBuff = component.IsBuff;
                HasTriggeredCount = component.HasTriggeredCount;
                IsInstantTriggered = component.IsInstantTriggered;
                CurrentTime = component.CurrentTime;
                Duration = component.Duration;
                TotalDeltaTime = component.TotalDeltaTime;
                // Must come after SkillInfo is created above, because the out argument is a field
                // of that new object.
                component.Serialize(out SkillInfo.Parameters);
            }

            /// <summary>
            /// RestoreBuff recreates the buff on receiver with the saved timing. The result is cast
            /// with 'as', so a null or non-BuffDebuffComponent result skips parameter restore.
            /// SkillInfo must be non-null, which holds for entries built from a component.
            /// </summary>
            public void Apply(GameObject receiver)
            {
                BuffDebuffComponent component = BuffDebuffComponent.RestoreBuff(receiver, BuffName, Interval, Duration,
                    CurrentTime, TotalDeltaTime, HasTriggeredCount, TriggerCounts,SkillInfo,IsInstantTriggered) as BuffDebuffComponent;
                if (null != component)
                {
                    component.Deserialize(SkillInfo.Parameters);
                }
            }
        }

        /// <summary>
        /// Equipment worn by a hero. PropertyIDList is iterated on restore without a null check, so
        /// it must be set whenever this object exists.
        /// </summary>
        [Serializable]
        public class EquipmentInfoSaveData
        {
            public ulong GUID;

            public uint EquipmentID;

            public int EquipmentLevel;

            public List<int> PropertyIDList;

            public List<EnchantInfoSaveData> EnchantInfoList;
        }

        /// <summary>
        /// One enchant entry, copied field by field to and from EquipmentInfo.EnchantInfo.
        /// </summary>
        [Serializable]
        public class EnchantInfoSaveData
        {
            public int ID;

            public int SlotIndex;

            public int Times;

            public int Value;
        }
        #endregion

        #region inner types' instances
        /// <summary>
        /// 当前关卡的名字
        /// </summary>
        protected String m_LevelName;

        /// <summary>
        /// 当前关卡的ID
        /// </summary>
		protected String m_EnterLevelID;

        /// <summary>
        /// 进入过关卡
        /// </summary>
        public ReplyEnterLevelSchema EnterLevelData;


        /// <summary>
        /// 当前波次
        /// </summary>
        protected int m_CurrentWaveIndex;

        /// <summary>
        /// 英雄团队
        /// </summary>
        public List<MemberInfoSaveData> MemberList;

        /// <summary>
        /// 英雄团队当前生命值
        /// </summary>
		protected float m_HP;

        /// <summary>
        /// 英雄团队当前 ACV
        /// </summary>
		protected float m_ActionPoint;

        /// <summary>
        /// 当前场上怪物
        /// </summary>
        public List<MonsterInfoSaveData> MonsterList;

        ///// <summary>
        ///// 掉落的物品列表
        ///// </summary>
        public List<DifficultyDropMapSchema> DropList;

        /// <summary>
        /// 当前所有宝石分配情况和状态
        /// </summary>
        public List<GemInfoSaveData> GemList;

        /// <summary>
        /// 触发器当前ATB
        /// </summary>
		protected float m_TriggerATBRatio;

        /// <summary>
        /// 团队身上BUFF和DEBUFF
        /// </summary>
        public List<BuffDebuffSaveData> TeamBuffDebuffList;

        /// <summary>
        /// 已击败怪物列表
        /// </summary>
        public List<int> KilledMonsterList;

        /// <summary>
        /// 退出战斗后需要跳转至的普通场景名称
        /// </summary>
        protected String m_ExitLevelID;

        /// <summary>
        /// 战斗胜负情况
        /// </summary>
        protected bool m_IsLevelFinished;

        /// <summary>
        /// 战斗继续次数
        /// </summary>
		protected int m_LevelContinueCount;

        /// <summary>
        /// 战斗获取物品数量：用于限制当前战斗中物品获取数量不超过设定值
        /// </summary>
        protected int m_RewardCount;

        /// <summary>
        /// 掉落的金币数量
        /// </summary>
		protected int m_DropGoldAmount;

        /// <summary>
        /// 获得经验值
        /// </summary>
		protected int m_EarnedExperience;

        /// <summary>
        /// 身上持有水晶数量
        /// </summary>
		protected int m_CrystalCount;

        /// <summary>
        /// 身上持有黄金数量
        /// </summary>
		protected int m_GoldAmount;

        /// <summary>
        /// 战斗耗时
        /// </summary>
		protected float m_PlayTime;

        /// <summary>
        /// Copied from LevelSystem.Difficulty in SerializeBasicLevelInfo and written back in
        /// DeserializeLevel, together with the next three fields.
        /// </summary>
        protected float m_LevelDifficulty;

        protected bool m_IsDynamicDifficultyLevel;

        /// <summary>
        /// Public, unlike the other level settings, but filled and restored the same way.
        /// </summary>
        public float BonusRate;

        protected int m_LevelPrincipal;

        /// <summary>
        /// 是否已经扣除本金了
        /// </summary>
        public bool HasMinusedPrincipal;

        /// <summary>
        /// 选择的助战好友信息缓存
        /// </summary>
        public FriendInfoSaveData SelectedFriendData;

        /// <summary>
        /// 当前所有道具,装备,武将ID的集合
        /// </summary>
        protected List<int> m_UnitIDCollection;

        /// <summary>
        /// 挑战赛进度数据
        /// </summary>
        public ReplyWorldChallengePersonalRankSchema WorldChallengePersonalRankData;

        #endregion

        #region properties
        /// <summary>
        /// Localized level name, looked up from the level content ID during every capture.
        /// </summary>
        public string EnterLevelName
        {
            get
            {
                return m_LevelName;
            }
        }

        /// <summary>
        /// Prefers EnterLevelData.ID whenever EnterLevelData is set, so the captured m_EnterLevelID
        /// is only a fallback. EnterLevelData is set by the in-battle and exit captures, not by the
        /// pre-entry capture.
        /// </summary>
        public string EnterLevelID
        {
            get
            {
                if (null == EnterLevelData)
                    return m_EnterLevelID;
                else
                    return EnterLevelData.ID;
            }
        }

        /// <summary>
        /// Tests only the captured field, so it can be false while EnterLevelID still returns an ID
        /// from EnterLevelData.
        /// </summary>
        public bool ContainEnterLevelID
        {
            get
            {
                return !String.IsNullOrEmpty(m_EnterLevelID);
            }
        }

        public string ExitLevelID
        {
            get
            {
                return m_ExitLevelID;
            }
        }

        public bool ContainExitLevelID
        {
            get
            {
                return !String.IsNullOrEmpty(m_ExitLevelID);
            }
        }

        /// <summary>
        /// Picks one ID in order: the entry ID (which itself prefers EnterLevelData.ID), then the
        /// exit ID, then EnterLevelData.ID. For example, with no entry ID and exit ID "a", "a" is
        /// compared with LevelSystem.Instance.TutorialID.
        /// </summary>
        public bool IsTutorial
        {
            get
            {
                string idValue = string.Empty;
                if (ContainEnterLevelID)
                {
                    idValue = EnterLevelID;
                }
                else if (ContainExitLevelID)
                {
                    idValue = ExitLevelID;
                }
                else if (null != EnterLevelData)
                {
                    idValue = EnterLevelData.ID;
                }
                // An empty or null chosen ID is never a tutorial, even if TutorialID is empty too.
                return !String.IsNullOrEmpty(idValue) && idValue.Equals(LevelSystem.Instance.TutorialID);
            }
        }

        /// <summary>
        /// Set from RewardsComponent.Gold only when the "Rewards" object and component are found
        /// during a capture; otherwise it keeps its previous value.
        /// </summary>
        public int DropGoldAmount
        {
            get
            {
                return m_DropGoldAmount;
            }
        }

        public int EarnedExperience
        {
            get
            {
                return m_EarnedExperience;
            }
        }

        /// <summary>
        /// Level principal captured from LevelSystem.Principal; HasMinusedPrincipal travels with
        /// it.
        /// </summary>
        public int LevelPrincipal
        {
            get
            {
                return m_LevelPrincipal;
            }
        }
        #endregion


        #region serialization methods

        /// <summary>
        /// 在进入切换战斗前调用,缓存数据
        /// </summary>
        public bool SerializeWhenRequestEnterLevel()
        {
            // Level identity and difficulty settings go first, as in every capture.
            SerializeBasicLevelInfo();
            // Keeps whatever rank object the static property holds; DeserializeWorldChallenge acts
            // only if this is non-null.
            WorldChallengePersonalRankData = WorldChallengeSystem.WorldChallengePersonalRank;

            //cache hero team data
            SerializeHeroTeam();

            //cache helper data
            SerializeSelectedFriendData();

            //cache gold and crystals
            SerializeBagInfo();
            
            // Returns true unconditionally; the bool carries no status.
            return true;
        }


        /// <summary>
        /// 在战斗界面初始化完毕且游戏开始后调用
        /// 这个时候才能拿到怪物,宝石,副本对象,连击统计等信息
        /// </summary>
        /// <returns></returns>
        public bool SerializeWhenEnteredLevel()
        {
            // Unlike the pre-entry capture, this one also records live battle objects, so it
            // overwrites MonsterList, KilledMonsterList, GemList and TeamBuffDebuffList when their
            // sources are present.
            SerializeBasicLevelInfo();

            WorldChallengePersonalRankData = WorldChallengeSystem.WorldChallengePersonalRank;

            // From here on EnterLevelID reports this object's ID instead of the captured
            // m_EnterLevelID.
            EnterLevelData = LevelSystem.Instance.LevelData;

            // GameObject.Find matches by name among active objects; if it is missing, the wave
            // index keeps its previous value.
            GameObject gameBuilder = GameObject.Find("GameBuilder");
            if (null != gameBuilder)
            {
                GameBuilderComponent comp = gameBuilder.GetComponent<GameBuilderComponent>();
                if (null != comp
                    && null != comp.LevelComponent)
                {
                    //当前索引指向的是下一个怪物波次,所以要将其减1
                    m_CurrentWaveIndex = Mathf.Max(0, comp.LevelComponent.CurrentWaveIndex - 1);
                }
            }
            
            // The hero team is captured again here because HeroTeamComponent.Current now exists,
            // so hero cooldowns are recorded.
            SerializeHeroTeam();

            SerializeSelectedFriendData();

            // HeroTeamComponent.Current is used without a null check, so a hero team must exist
            // when this method runs.
            m_HP = HeroTeamComponent.Current.CurrentHP;

            m_ActionPoint = HeroTeamComponent.Current.CurrentActionPoint;

            //cache monsters on the battle ground
            MonsterList = new List<MonsterInfoSaveData>(MonsterTeamComponent.Current.MonsterCount());
            // Monster objects that come back null are skipped, so MonsterList can be shorter than
            // MonsterCount; restore therefore matches by SerialID.
            if (null != MonsterList)
            {
                for (int i = 0; i < MonsterTeamComponent.Current.MonsterCount(); ++i)
                {
                    GameObject monsterObj = MonsterTeamComponent.Current.GetMonsterByIndex(i);
                    if (null != monsterObj)
                    {
                        // Any missing component leaves its fields at default; for example, no
                        // HpPropertyComponent stores HPRatio 0.
                        MonsterInfoSaveData info = new MonsterInfoSaveData();
                        if (null != info)
                        {
                            HpPropertyComponent hpComponent = monsterObj.GetComponent<HpPropertyComponent>();
                            if (null != hpComponent)
                            {
                                info.HPRatio = hpComponent.Ratio;
                            }

                            ATBPropertyComponent atbComponent = monsterObj.GetComponent<ATBPropertyComponent>();
                            if (null != atbComponent)
                            {
                                info.ATBRatio = atbComponent.Ratio;
                            }

                            MonsterComponent monsterComponent = monsterObj.GetComponent<MonsterComponent>();
                            if (null != monsterComponent)
                            {
                                // SerialID is the key DeserializeWaveSetup uses to find this entry
                                // again.
                                info.SerialID = monsterComponent.SerialID;
                                info.Dropped = monsterComponent.Dropped;
                            }

                            MonsterSkillPoolComponent skillPoolComponent = monsterObj.GetComponent<MonsterSkillPoolComponent>();
                            if (null != skillPoolComponent
                                && null != skillPoolComponent.CurrentMonsterSkill)
                            {
                                // The skill index comes from the pool, while the calling count and
                                // loop index come from the skill object itself.
                                info.SkillIndex = skillPoolComponent.GetCurrentSkillIndex();
                                info.SkillCallingCounts = skillPoolComponent.CurrentMonsterSkill.CallingCounts;
                                info.SkillCurrentLoopIndex = skillPoolComponent.CurrentMonsterSkill.CurrentLoopIndex;
                            }

                            //加buff和debuff数据
                            BuffDebuffComponent[] buffDebuffList = monsterObj.GetComponentsInChildren<BuffDebuffComponent>();
                            // Buffs are searched in the monster's children as well as on the
                            // monster itself.
                            if (buffDebuffList.Length > 0)
                            {
                                info.BuffDebuffList = new List<BuffDebuffSaveData>(buffDebuffList.Length);
                                foreach (BuffDebuffComponent comp in monsterObj.GetComponentsInChildren<BuffDebuffComponent>())
                                {
                                    info.BuffDebuffList.Add(new BuffDebuffSaveData(comp));
                                }
                            }
                            else
                            {
                                // Null rather than an empty list marks a monster with no buffs.
                                info.BuffDebuffList = null;
                            }
                        }                        

                        // Added even when some components were missing, so each non-null monster
                        // object gives exactly one entry.
                        MonsterList.Add(info);
                    }
                }
            }

            // The kill list is copied into a new list, so later kills in the live list do not
            // change this snapshot.
            if (null != MonsterTeamComponent.Current
                && null != MonsterTeamComponent.Current.MonsterKilledList)
            {
                KilledMonsterList = new List<int>();
                foreach (int id in MonsterTeamComponent.Current.MonsterKilledList)
                {
                    KilledMonsterList.Add(id);
                }
            }
            

            //cache current trigger atb ratio
            GameObject triggerobj = GameObject.Find("WheelTrigger");
            // The wheel trigger ATB ratio is captured only if the object and component exist;
            // otherwise the field keeps its old value.
            if (null != triggerobj)
            {
                WheelTriggerComponent triggercomponent = triggerobj.GetComponent<WheelTriggerComponent>();
                if (null != triggercomponent)
                {
                    m_TriggerATBRatio = triggercomponent.ATBRatio;
                }
            }


            //cache gems info
            GameObject gemPoolObj = GameObject.Find("GemPool");
            // GemList follows the order GetComponentsInChildren returns. Restore applies entries
            // by the same index, so the pool's child gems must be in the same order and number.
            if (null != gemPoolObj)
            {
                GemPoolComponent comp = gemPoolObj.GetComponent<GemPoolComponent>();
                if (null != comp)
                {
                    GemComponent[] list = gemPoolObj.GetComponentsInChildren<GemComponent>();
                    GemList = new List<GemInfoSaveData>(list.Length);
                    for (int i = 0; i < list.Length; ++i)
                    {
                        GemList.Add(new GemInfoSaveData(list[i]));
                    }
                }
            }

            //cache buffs and debuffs on hero team
            BuffDebuffComponent[] teamBuffDebuffList = HeroTeamComponent.Current.gameObject.GetComponentsInChildren<BuffDebuffComponent>();
            // GetComponentsInChildren returns an array, possibly empty, so the team list is
            // rebuilt every time, with zero entries when there are no buffs.
            if (null != teamBuffDebuffList)
            {
                TeamBuffDebuffList = new List<BuffDebuffSaveData>(teamBuffDebuffList.Length);
                foreach (BuffDebuffComponent comp in teamBuffDebuffList)
                {
                    TeamBuffDebuffList.Add(new BuffDebuffSaveData(comp));
                }
            }

            // Continue count and play time are restored only in DeserializeWaveSetup, after
            // monsters are set up.
            m_LevelContinueCount = LevelSystem.Instance.ContinueCount;
            
            //cache gold and crystals
            SerializeBagInfo();

            // Play time is taken after the bag info, as the last step of this capture.
            m_PlayTime = LevelSystem.Instance.PlayTime;

            return true;
        }


        public bool SerializeWhenRequestExitLevel()
        {
            // The exit capture leaves hero team, monster, gem and buff lists as they were from
            // earlier captures.
            SerializeBasicLevelInfo();
            WorldChallengePersonalRankData = WorldChallengeSystem.WorldChallengePersonalRank;

            // As in the in-battle capture, EnterLevelData is refreshed so EnterLevelID prefers its
            // ID.
            EnterLevelData = LevelSystem.Instance.LevelData;
            //缓存钻包
            SerializeBagInfo();

            // Replaces SelectedFriendData only when a helper is currently set.
            SerializeSelectedFriendData();

            //cache level data
            m_ExitLevelID = LevelSystem.Instance.LevelID;
            // Both m_EnterLevelID (via SerializeBasicLevelInfo) and the exit ID hold
            // LevelSystem.LevelID here.
            m_IsLevelFinished = LevelSystem.Instance.IsFinished;
                


            // DropList is taken from the static list even when no "Rewards" object exists, unlike
            // in SerializeBagInfo.
            DropList = RewardsComponent.DropList;
            
            // Always returns true.
            return true;
        }

        #endregion

        #region deserialization methods
        /// <summary>
        /// Pushes the saved difficulty and principal settings into LevelSystem before
        /// BuildCurrentLevel, so the build sees them, then restores world challenge progress and
        /// ignores its result.
        /// </summary>
        public bool DeserializeLevel()
        {

            LevelSystem.Instance.Difficulty = m_LevelDifficulty;
            LevelSystem.Instance.IsDynamicDifficultyLevel = m_IsDynamicDifficultyLevel;
            LevelSystem.Instance.BonusRate = BonusRate;
            LevelSystem.Instance.Principal = m_LevelPrincipal;
            LevelSystem.Instance.HasMinusedPrincipal = HasMinusedPrincipal;
            // Uses whatever EnterLevelData the last capture stored.
            LevelSystem.Instance.BuildCurrentLevel(EnterLevelData);

            DeserializeWorldChallenge();
            return true;
        }

        /// <summary>
        /// Opens the chapter first, because CurrentAct is read right after. Returns false and
        /// changes nothing when no rank data was captured.
        /// </summary>
        public bool DeserializeWorldChallenge()
        {
            if (null != WorldChallengePersonalRankData) 
            {
                WorldChallengeSystem.Instance.OpenWorldChallengeChapter("");
                // Feeds the same rank object captured from WorldChallengeSystem back into the
                // current act.
                WorldChallengeSystem.Instance.CurrentAct.UpdatePersonalRank(WorldChallengePersonalRankData);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 反序列化钻包道具
        /// </summary>
        /// <returns></returns>
        public bool DeseiralizeBagInfo()
        {
            // Crystal and gold are written only if the bag info object exists; the unit ID
            // collection is assigned either way.
            if (null != BagSystem.Instance.BagInfoObject)
            {
                // The stored ints are cast back to uint for the bag object.
                BagSystem.Instance.BagInfoObject.Crystal = (uint)m_CrystalCount;
                BagSystem.Instance.BagInfoObject.Gold = (uint)m_GoldAmount;
            }
            // Assigns the same list reference that SerializeBagInfo stored, not a copy.
            BagSystem.Instance.UnitIDCollection = m_UnitIDCollection;
            //end 钻包道具反序列化

            return true;
        }

        /// <summary>
        /// Runs in two passes. The first re-adds each saved hero and its equipment to the bag and
        /// re-equips it. The second assigns the heroes to a new TeamInfo by slot index. The team is
        /// then appended to TeamSystem.Instance.TeamList. Nothing is added when MemberList is null.
        /// </summary>
        public bool DeserializeHeroTeam()
        {
            TeamInfo teaminfo = new TeamInfo();
            //rebuild heroteam before game is rebuilt
            if (null != MemberList)
            {
                // Null entries mark empty slots kept by SerializeHeroTeam; skipping them keeps the
                // indices of later slots aligned.
                for (int i = 0; i < MemberList.Count; ++i)
                {
                    if (null != MemberList[i])
                    {

                        //add heroinfo item 
                        //这样从暂存的武将信息里面取
                        //可以避免取到旧武将信息
                        BagItemSchema unitItem = new BagItemSchema();
                        // The hero unit is rebuilt from the saved GUID, ID and level, so the bag
                        // holds the values from capture time.
                        unitItem.GUID = MemberList[i].GUID;
                        unitItem.ItemID = MemberList[i].HeroID;
                        unitItem.Level = MemberList[i].Level;
                        unitItem.ItemType = (int)ItemType.Item;
                        // BagInfoObject is used here without the null check that the second pass
                        // makes.
                        BagSystem.Instance.BagInfoObject.AddUnit(unitItem);

                        //add corresponding equipment item 
                        if (null != MemberList[i].EquipmentInfo)
                        {
                            BagItemSchema equipItem = new BagItemSchema();
                            equipItem.GUID = MemberList[i].EquipmentInfo.GUID;
                            equipItem.ItemID = MemberList[i].EquipmentInfo.EquipmentID;
                            equipItem.Level = MemberList[i].EquipmentInfo.EquipmentLevel;
                            equipItem.EquipmentData = new EquipmentDataSchema();
                            // Property IDs are stored as int and converted to uint for the
                            // equipment schema.
                            foreach (int property_id in MemberList[i].EquipmentInfo.PropertyIDList)
                            {
                                equipItem.EquipmentData.PropertyIDList.Add((uint)property_id);
                            }
                            // After AddUnit, the equipment is looked up again by GUID to get the
                            // EquipmentInfo object the bag created, which then receives enchants
                            // and is equipped.
                            BagSystem.Instance.BagInfoObject.AddUnit(equipItem);

                            EquipmentInfo carrier = BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(equipItem.GUID);
                            if (null != carrier)
                            {
                                if (null != MemberList[i].EquipmentInfo.EnchantInfoList)
                                {
                                    // Replaces any enchant list on the bag equipment with the
                                    // saved entries; a null saved list leaves it untouched.
                                    carrier.EnchantInfoList = new List<EquipmentInfo.EnchantInfo>();
                                    foreach (EnchantInfoSaveData data in MemberList[i].EquipmentInfo.EnchantInfoList)
                                    {
                                        EquipmentInfo.EnchantInfo info = new EquipmentInfo.EnchantInfo();
                                        info.ID = data.ID;
                                        info.SlotIndex = data.SlotIndex;
                                        info.Times = data.Times;
                                        info.Value = data.Value;
                                        carrier.EnchantInfoList.Add(info);
                                    }
                                }

                                // The hero is fetched by the same GUID that was just added, and
                                // the equipment is attached with DoEquip.
                                HeroInfo hero = BagSystem.Instance.BagInfoObject.GetHeroByGUID(MemberList[i].GUID);
                                if (null != hero)
                                {
                                    hero.DoEquip(carrier);
                                }
                            }
                        }
                    }
                }

                if (null != BagSystem.Instance.BagInfoObject
                    && null != BagSystem.Instance.BagInfoObject.HeroList)
                {
                    for (int i = 0; i < MemberList.Count; ++i)
                    {
                        // Slots with HeroID 0 are skipped, leaving that TeamInfo slot unassigned.
                        if (null != MemberList[i] && 0 != MemberList[i].HeroID)
                        {
                            // The 'as' cast yields null for units that are not HeroInfo, so those
                            // slots are skipped.
                            HeroInfo heroinfo = BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(MemberList[i].GUID) as HeroInfo;
                            if (null != heroinfo)
                            {
                                heroinfo.UnlockAbilityIndex = MemberList[i].SelectAbilityIndex;
                                // Slot i equals the MemberList index, which matched the team slot
                                // index at capture.
                                teaminfo.AssignHero(i, heroinfo, MemberList[i].SelectAbilityIndex, false);
                            }
                        }
                    }
                }

                // The rebuilt team is appended, not substituted, even if no hero was assigned.
                TeamSystem.Instance.TeamList.Add(teaminfo);
            }
            // Always returns true.
            return true;
        }

        /// <summary>
        /// 反序列化一些在GameBuilderComponent构建后才能设置的数据
        /// </summary>
        public bool DeserializeAfterGameBuilt()
        {
            // Needs the scene already built by GameBuilderComponent; each lookup that fails just
            // skips its part.
            GameObject gameBuilder = GameObject.Find("GameBuilder");
            if (null != gameBuilder)
            {
                GameBuilderComponent comp = gameBuilder.GetComponent<GameBuilderComponent>();
                if (null != comp
                    && null != comp.LevelComponent)
                {
                    // Writes back the already-decremented value; for example, a live index of 3 at
                    // capture was saved as 2 and is restored as 2.
                    comp.LevelComponent.CurrentWaveIndex = m_CurrentWaveIndex;
                }
            }

            // HeroTeamComponent.Current must exist here because it is used without a check.
            HeroTeamComponent.Current.CurrentHP = m_HP;

            HeroTeamComponent.Current.CurrentActionPoint = m_ActionPoint;

            if (null != MemberList)
            {
                for (int i = 0; i < MemberList.Count; ++i)
                {
                    // Cooldowns are applied by slot index to the hero objects of the rebuilt team,
                    // skipping empty or zero-ID slots.
                    if (null != MemberList[i] && 0 != MemberList[i].HeroID)
                    {
                        GameObject heroobj = HeroTeamComponent.Current.GetHeroByIndex(i);
                        if (null != heroobj)
                        {
                            HeroAbilityComponent comp = heroobj.GetComponent<HeroAbilityComponent>();
                            if (null != comp)
                            {
                                comp.CDTime = MemberList[i].CDTime;
                            }
                        }
                    }
                }
            }

            // Restores the wheel trigger ATB ratio captured in battle, or 0 if it was never
            // captured.
            GameObject triggerobj = GameObject.Find("WheelTrigger");
            if (null != triggerobj)
            {
                WheelTriggerComponent comp = triggerobj.GetComponent<WheelTriggerComponent>();
                if (null != comp)
                {
                    comp.ATBRatio = m_TriggerATBRatio;
                }
            }


            // Gems are restored by index into GemList, so GemList must be non-null and hold at
            // least as many entries as the pool has child gems.
            GameObject gemPoolObj = GameObject.Find("GemPool");
            if (null != gemPoolObj)
            {
                GemPoolComponent comp = gemPoolObj.GetComponent<GemPoolComponent>();
                if (null != comp)
                {
                    GemComponent[] list = gemPoolObj.GetComponentsInChildren<GemComponent>();
                    for (int i = 0; i < list.Length; ++i)
                    {
                        GemList[i].Apply(list[i]);
                    }
                }
            }

            // Team buffs are recreated on the hero team object in saved order.
            if (null != TeamBuffDebuffList)
            {
                for (int i = 0; i < TeamBuffDebuffList.Count; ++i)
                {
                    TeamBuffDebuffList[i].Apply(HeroTeamComponent.Current.gameObject);
                }
            }

            //must update hero's mask image after wave start
            HeroTeamComponent.Current.UpdateHeroesMaskImage();

            //pass rewards info forward
            GameObject rewaradsObj = GameObject.Find("Rewards");
            // Rewards are passed to the static SetupRewards only when the "Rewards" object and
            // component exist; DropList may be null if never captured.
            if (null != rewaradsObj)
            {
                RewardsComponent comp = rewaradsObj.GetComponent<RewardsComponent>();
                if (null != comp)
                {
                    // Gold and experience come from the fields filled by SerializeBagInfo.
                    RewardsComponent.SetupRewards(DropList, m_DropGoldAmount, m_EarnedExperience);
                }
            }

            //update monster killed list
            if (null != KilledMonsterList
                && KilledMonsterList.Count > 0
                && null != MonsterTeamComponent.Current)
            {
                // Saved IDs are appended to the live kill list rather than replacing it.
                foreach (int id in KilledMonsterList)
                {
                    MonsterTeamComponent.Current.MonsterKilledList.Add(id);
                }
            }

            // Always returns true.
            return true;
        }


        /// <summary>
        /// 依赖Monster自身进行刷新和预实例化的部分,必须要等刷新完后再进行
        /// 因此放到最后
        /// </summary>
        public bool DeserializeWaveSetup()
        {
            // Walks the live monsters and, for each, searches MonsterList for the first entry with
            // the same SerialID. For example, live monsters 7 and 9 against a saved list [9, 7]
            // each get their own data regardless of order.
            if (null != MonsterList)
            {
                for (int i = 0; i < MonsterTeamComponent.Current.MonsterCount(); ++i)
                {
                    // Each live monster object and its MonsterComponent are used without null
                    // checks before the search, so both must exist.
                    GameObject monsterObj = MonsterTeamComponent.Current.GetMonsterByIndex(i);
                    MonsterComponent cpnt = monsterObj.GetComponent<MonsterComponent>();
                    
                    MonsterInfoSaveData data = null;
                    for (int idx = 0; idx < MonsterList.Count; ++idx)
                    {
                        if (cpnt.SerialID == MonsterList[idx].SerialID)
                        {
                            data = MonsterList[idx];
                            break;
                        }
                    }
                    
                    // Live monsters with no saved entry are left as they were built.
                    if (null != data)
                    {
                        HpPropertyComponent hpComponent = monsterObj.GetComponent<HpPropertyComponent>();
                        if (null != hpComponent)
                        {
                            // HP is set before the death check further down, which reads the
                            // resulting Value.
                            hpComponent.SetRatio(data.HPRatio);
                        }

                        ATBPropertyComponent atbComponent = monsterObj.GetComponent<ATBPropertyComponent>();
                        if (null != atbComponent)
                        {
                            atbComponent.SetRatio(data.ATBRatio);
                        }

                        if (null != cpnt)
                        {
                            cpnt.Dropped = data.Dropped;
                        }

                        MonsterSkillPoolComponent skillPoolComponent = monsterObj.GetComponent<MonsterSkillPoolComponent>();
                        if (null != skillPoolComponent)
                        {
                            // The skill is selected first, and the counters are then written onto
                            // whatever skill that selection makes current.
                            skillPoolComponent.SetCurrentSkillByIndex(data.SkillIndex);
                            if (null != skillPoolComponent.CurrentMonsterSkill)
                            {
                                skillPoolComponent.CurrentMonsterSkill.CallingCounts = data.SkillCallingCounts;
                                skillPoolComponent.CurrentMonsterSkill.CurrentLoopIndex = data.SkillCurrentLoopIndex;
                            }
                        }

                        //重新构建buff和debuff
                        if (null != data.BuffDebuffList)
                        {
                            // Buffs are rebuilt on the monster object itself, even if they were
                            // captured from its children.
                            foreach (BuffDebuffSaveData buffdata in data.BuffDebuffList)
                            {
                                buffdata.Apply(monsterObj);
                            }
                        }


                        //如果hp数据小于零且已经dead了
                        //变换形象
                        if (null != cpnt 
                            && null != hpComponent 
                            && hpComponent.Value <= 0f
                            )
                        {
                            // A monster whose restored HP Value is zero or below is inactivated,
                            // and a ChildComponent, if present, changes its master skin.
                            cpnt.Inactivate();
                            ChildComponent child = monsterObj.GetComponent<ChildComponent>();
                            if (null != child)
                            {
                                child.ChangeMasterSkin();
                            }
                        }

                    }
                    
                }
            }

            //update logic controller
            LevelSystem.Instance.ContinueCount = m_LevelContinueCount;
            // Continue count and play time are written back after all monsters are set.
            LevelSystem.Instance.PlayTime = m_PlayTime;
            // Always returns true.
            return true;
        }
        #endregion
        
        #region private methods

        /// <summary>
        /// Shared first step of every capture; it reads only LevelSystem and the locale table.
        /// </summary>
        protected void SerializeBasicLevelInfo()
        {
            // The name comes from the localized table keyed by the level content's base ID, not
            // from LevelID.
            m_LevelName = ContentLocaleTable.GetLevelName(LevelSystem.Instance.LevelContent.baseContent.id);
            m_EnterLevelID = LevelSystem.Instance.LevelID;
            m_LevelDifficulty = LevelSystem.Instance.Difficulty;
            m_IsDynamicDifficultyLevel = LevelSystem.Instance.IsDynamicDifficultyLevel;
            BonusRate = LevelSystem.Instance.BonusRate;
            m_LevelPrincipal = LevelSystem.Instance.Principal;
            HasMinusedPrincipal = LevelSystem.Instance.HasMinusedPrincipal;
        }

        /// <summary>
        /// Rebuilds MemberList with one entry per team slot. A slot without member info adds null,
        /// and a member without Info adds a default entry with HeroID 0. If there is no active
        /// team, MemberList keeps its previous value.
        /// </summary>
        protected void SerializeHeroTeam()
        {
            //stash initial hero team before level is loaded
            TeamInfo teaminfo = TeamSystem.Instance.GetActiveTeam();
            if (null != teaminfo)
            {
                MemberList = new List<MemberInfoSaveData>(teaminfo.MemberCount);
                if (null != MemberList)
                {
                    for (int i = 0; i < teaminfo.MemberCount; ++i)
                    {
                        MemberInfoSaveData data = null;

                        // Slots are read by index from 0 to MemberCount - 1, and that index is the
                        // one restore uses.
                        TeamInfo.MemberInfo tmi = teaminfo.GetMemberInfoBySlotIndex(i);
                        if (null != tmi)
                        {
                            data = new MemberInfoSaveData();
                            if (null != data
                                && null != tmi.Info)
                            {
                                data.GUID = tmi.Info.GUID;
                                data.HeroID = tmi.Info.ItemID;
                                data.Level = tmi.Info.Level;
                                data.SelectAbilityIndex = tmi.SelectAbilityIndex;
                                // Cooldown is read only when a live hero team exists; otherwise it
                                // is forced to 0.
                                if (HeroTeamComponent.Current != null)
                                {
                                    GameObject hero = HeroTeamComponent.Current.GetHeroByIndex(i);
                                    if (null != hero)
                                    {
                                        HeroAbilityComponent abilityComponent = hero.GetComponent<HeroAbilityComponent>();
                                        if (null != abilityComponent)
                                        {
                                            data.CDTime = abilityComponent.CDTime;
                                        }
                                    }
                                }
                                else
                                {
                                    data.CDTime = 0; // if null set 0 default.
                                }

                                // Equipment is captured only if the hero has some, leaving
                                // EquipmentInfo null otherwise.
                                if (null != tmi.Info.EquipmentInfoObject)
                                {
                                    data.EquipmentInfo = new EquipmentInfoSaveData();
                                    data.EquipmentInfo.GUID = tmi.Info.EquipmentInfoObject.GUID;
                                    data.EquipmentInfo.EquipmentID = tmi.Info.EquipmentInfoObject.ItemID;
                                    data.EquipmentInfo.EquipmentLevel = tmi.Info.EquipmentInfoObject.Level;
                                    // Stores the list returned by GetPropertIDList directly.
                                    data.EquipmentInfo.PropertyIDList = tmi.Info.EquipmentInfoObject.GetPropertIDList();
                                    // Enchants are copied into new save objects; a null source
                                    // leaves EnchantInfoList null.
                                    if (null != tmi.Info.EquipmentInfoObject.EnchantInfoList)
                                    {
                                        data.EquipmentInfo.EnchantInfoList = new List<EnchantInfoSaveData>();
                                        foreach (EquipmentInfo.EnchantInfo info in tmi.Info.EquipmentInfoObject.EnchantInfoList)
                                        {
                                            EnchantInfoSaveData saveInfo = new EnchantInfoSaveData();
                                            saveInfo.ID = info.ID;
                                            saveInfo.SlotIndex = info.SlotIndex;
                                            saveInfo.Times = info.Times;
                                            saveInfo.Value = info.Value;
                                            data.EquipmentInfo.EnchantInfoList.Add(saveInfo);
                                        }
                                    }
                                }
                            }
                        }

                        // Null is added too, so MemberList indices stay equal to slot indices.
                        MemberList.Add(data);
                    }
                }
            }
        }


        /// <summary>
        /// Returns false and keeps any previous SelectedFriendData when no helper is selected.
        /// </summary>
        protected bool SerializeSelectedFriendData()
        {
            if (null != TeamSystem.Instance.CurrentHelper)
            {
                SelectedFriendData = new FriendInfoSaveData(TeamSystem.Instance.CurrentHelper);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reward values are read from RewardsComponent statics only if the "Rewards" object and
        /// component exist, while crystal, gold and unit IDs are always read from BagSystem.
        /// </summary>
        protected bool SerializeBagInfo()
        {
            GameObject rewaradsObj = GameObject.Find("Rewards");
            if (null != rewaradsObj)
            {
                RewardsComponent comp = rewaradsObj.GetComponent<RewardsComponent>();
                if (null != comp)
                {
                    DropList = RewardsComponent.DropList;
                    m_DropGoldAmount = RewardsComponent.Gold;
                    m_EarnedExperience = RewardsComponent.EarnedExperience;
                }
            }

            // Crystal and gold are cast to int here and cast back to uint in DeseiralizeBagInfo.
            m_CrystalCount = (int)BagSystem.Instance.Crystal;
            m_GoldAmount = (int)BagSystem.Instance.Gold;
            // Stores the collection reference, so later changes to BagSystem's list show up here.
            m_UnitIDCollection = BagSystem.Instance.UnitIDCollection;

            // Always returns true.
            return true;
        }
        #endregion
    }
}
