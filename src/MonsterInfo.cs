/*
 * Describes an enemy placed in a level by combining its level entry with per-difficulty stats. The
 * constructor builds one MonsterDifficultyInfo per level-data entry. It scales HP and power by
 * percentage multipliers and takes defence, knockdown, reward and skill data from the unit's level
 * properties. Only the first entry is built when dynamic difficulty is off. The stat getters pick
 * an entry by a 1-based difficulty, and Clone duplicates the difficulty entries and their skill
 * terms instead of sharing them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MonsterInfo
	{
		public LevelContent.EnemyProperty Property { get; private set; }
		/// <summary>
		/// Looked up through ContentManager on every access; null until a level entry has been
		/// assigned.
		/// </summary>
		public UnitContent UnitContent
		{
			get
			{
				if (Property != null)
				{
					return ContentManager.Instance.GetUnitContent(Property.linkUnitID);
				}

				return null;
			}
		}
		public List<UnitContent.UnitBoneEffect> BoneEffectList
		{
			get
			{
				if (UnitContent != null)
				{
					return UnitContent.boneEffectList;
				}

				return null;
			}
		}

		public int ID = 0;
		public string Name = string.Empty;
		/// <summary>
		/// Example: a spineEnemyScale of 120 gives 1.2.
		/// </summary>
		public float Scale { get { return UnitContent.spineEnemyScale * 0.01f; } }

		public string SkeletonData = string.Empty;
		public string SkeletonDataPath = string.Empty;

		public bool IsUseSpine = true;
		public bool IsUseShadow = true;
		public bool IsUseBindEffect = false;

		public bool CanBeKnockedDown = true;
		public float HitLastingTime = 3.0f;

		//Mark that you are the master monster of the ID. Set you ID to the value of slave monsters.
		public int MasterID = -1;
		
		public float CenterX = 0.0f;
		public float CenterY = 0.0f;
		
		public float Width  = -1.0f;
		public float Height = -1.0f;

		/// <summary>
		/// Stats for one difficulty step. The defaults hold until the MonsterInfo constructor
		/// overwrites them from the unit level properties.
		/// </summary>
		public class MonsterDifficultyInfo
		{
			public int Level = 0;
		
			public float KnockdownTimeDuration = 3.0f;
			public float ATBDeductRatio = 0.05f;
			public int KnockdownHitCounts = 5;

			public float HP = 0.0f;
			public float Power = 0.0f;
			public float Defence = 0.0f;

			public int DropGold = 0;
			public int GiveExp = 0;

			public DifficultyDropMapSchema Drop = null;
			public List<MonsterSkillTerms> SkillTermsList = new List<MonsterSkillTerms>();

			public MonsterDifficultyInfo()
			{}

			/// <summary>
			/// Copies every value and clones each skill term into a new list, so the copy's skills
			/// can change without touching the source.
			/// </summary>
			public MonsterDifficultyInfo(MonsterDifficultyInfo rhs)
			{
				Level = rhs.Level;

				HP = rhs.HP;
				Power = rhs.Power;
				Defence = rhs.Defence;

				KnockdownTimeDuration = rhs.KnockdownTimeDuration;
				ATBDeductRatio = rhs.ATBDeductRatio;
				KnockdownHitCounts = rhs.KnockdownHitCounts;

				DropGold = rhs.DropGold;
				GiveExp = rhs.GiveExp;

				Drop = rhs.Drop;

				SkillTermsList = new List<MonsterSkillTerms>();
				foreach (var skillTerms in rhs.SkillTermsList)
				{
					SkillTermsList.Add(skillTerms.Clone());
				}
			}

			public virtual MonsterDifficultyInfo Clone()
			{
				return new MonsterDifficultyInfo(this);
			}
		}

		/// <summary>
		/// Index 0 holds the first difficulty; GetMonsterInfoByDifficulty maps difficulty d to
		/// index d - 1.
		/// </summary>
		public List<MonsterDifficultyInfo> MonsterDifficultyInfoList = new List<MonsterDifficultyInfo>();

		public MonsterInfo()
		{
		}

		public MonsterInfo(LevelContent.EnemyProperty enemyProperty, List<DifficultyInfo> difficultyInfoList)
		{
			// difficultyInfoList is read at the same position as each level entry, so it needs at
			// least as many rows. When this check fails nothing is set. When the unit content is
			// missing, only Property and ID are set and the difficulty list stays empty.
			if (null != enemyProperty && null != difficultyInfoList && enemyProperty.levelData.Count <= difficultyInfoList.Count)
			{
				Property = enemyProperty;

				ID = Property.id;

				UnitContent unit = UnitContent;

				if (null != unit)
				{
					Name = unit.baseContent.name;
					
					SkeletonData = ContentManager.Instance.GetSpineName(enemyProperty.linkUnitID);
					CanBeKnockedDown = unit.canKnockDown;
					HitLastingTime = 3.0f;

					int difficultyLevelPos = 0;
					MonsterDifficultyInfoList = new List<MonsterDifficultyInfo>();
					foreach (LevelContent.EnemyProperty.LevelData levelData in enemyProperty.levelData)
					{
						UnitLevelProperty levelProperty = ContentManager.Instance.GetUnitLevelProperty(unit, levelData.level);

						MonsterDifficultyInfo difficultyInfo = new MonsterDifficultyInfo();

						// Added before it is filled, so SetupSkillStartRatio below also reaches
						// this entry's skill terms.
						MonsterDifficultyInfoList.Add(difficultyInfo);

						difficultyInfo.Level = levelData.level;
						
						// The multipliers are percentages: with hpValueTimes 150 and enemyHP 2000,
						// HP is 150 * 2000 / 100 = 3000. An override in the level entry replaces
						// the difficulty table's multiplier.
						float hpValueTimes = levelData.isOverrideDifficultValue ? levelData.difficultHPValue : difficultyInfoList[difficultyLevelPos].HPValueTimes;
						difficultyInfo.HP = hpValueTimes * levelProperty.enemyHP / 100.0f;

						float powerValueTimes = levelData.isOverrideDifficultValue ? levelData.difficultPowerValue : difficultyInfoList[difficultyLevelPos].PowerValueTimes;
						difficultyInfo.Power = powerValueTimes * levelProperty.enemyPower / 100.0f;
						difficultyInfo.Defence = levelProperty.defend;
						difficultyInfo.ATBDeductRatio = levelProperty.knockDwonReducePercentAttack;
						difficultyInfo.KnockdownHitCounts = levelProperty.hitRecvValue;
						difficultyInfo.KnockdownTimeDuration = levelProperty.hitStunTime;
						difficultyInfo.DropGold = levelProperty.giveCoin;
						difficultyInfo.GiveExp = levelProperty.giveExp;

						difficultyInfo.SkillTermsList = new List<MonsterSkillTerms>();

						// A custom pool from the level entry replaces the unit's own pool. Either
						// way, skill terms are numbered from 0 in pool order, and an empty or null
						// pool leaves the list empty.
						if(levelData.isOverrideCustomSkillPool)
						{
							List<LevelContent.EnemyProperty.SkillPoolProperty> tmpSkillPool = levelData.customSkillPool;
							if (null != tmpSkillPool && tmpSkillPool.Count > 0)
							{
								int skillPoolIndex = 0;
								foreach (var tmpSkillPoolData in tmpSkillPool)
								{
									difficultyInfo.SkillTermsList.Add(new MonsterSkillTerms(skillPoolIndex, tmpSkillPoolData));
									++skillPoolIndex;
								}
							}
						}
						else
						{
							List<UnitContent.UnitProperty.SkillPoolProperty> tmpSkillPool = levelProperty.skillPool;
							if (null != tmpSkillPool && tmpSkillPool.Count > 0)
							{
								int skillPoolIndex = 0;
								foreach (var tmpSkillPoolData in tmpSkillPool)
								{
									difficultyInfo.SkillTermsList.Add(new MonsterSkillTerms(skillPoolIndex, tmpSkillPoolData));
									++skillPoolIndex;
								}
							}
						}
						
						// Reapplies randAtb to every skill term built so far, so earlier entries
						// receive the same value again.
						SetupSkillStartRatio(unit.randAtb);

						++difficultyLevelPos;

						//If not using dynamic LevelDifficulty feature, we only need one level.
						if (!LevelSystem.Instance.IsDynamicDifficultyLevel)
						{
							// With a single entry, every difficulty clamps to it in the getters.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each difficulty entry is cloned into a new list; the other fields are assigned from the
		/// source.
		/// </summary>
		public MonsterInfo(MonsterInfo rhs)
		{
			Property = rhs.Property;

			ID = rhs.ID;
			Name = rhs.Name;
			
			SkeletonData = rhs.SkeletonData;
			SkeletonDataPath = rhs.SkeletonDataPath;

			IsUseSpine = rhs.IsUseSpine;
			IsUseShadow = rhs.IsUseShadow;
			IsUseBindEffect = rhs.IsUseBindEffect;

			CanBeKnockedDown = rhs.CanBeKnockedDown;
			HitLastingTime = rhs.HitLastingTime;

			MasterID = rhs.MasterID;
			
			CenterX = rhs.CenterX;
			CenterY = rhs.CenterY;

			Width = rhs.Width;
			Height = rhs.Height;

			MonsterDifficultyInfoList = new List<MonsterDifficultyInfo>();
			foreach (var monsterDifficultyInfo in rhs.MonsterDifficultyInfoList)
			{
				MonsterDifficultyInfoList.Add(monsterDifficultyInfo.Clone());
			}
		}

		public virtual MonsterInfo Clone()
		{
			return new MonsterInfo(this);
		}

		/// <summary>
		/// Sets the same random start ratio on every skill term of every difficulty entry.
		/// </summary>
		protected void SetupSkillStartRatio(float ratio)
		{
			if (null != MonsterDifficultyInfoList)
			{
				foreach (var monsterDifficultyInfo in MonsterDifficultyInfoList)
				{
					foreach (var skillTerms in monsterDifficultyInfo.SkillTermsList)
					{
						skillTerms.SetupSkillStartRatio(ratio);
					}
				}
			}
		}

		/// <summary>
		/// Difficulty starts at 1 and is clamped, so 0 maps to the first entry and 9 with three
		/// entries maps to the last. An empty list gives null.
		/// </summary>
		protected MonsterDifficultyInfo GetMonsterInfoByDifficulty(int difficulty)
		{
			if (null != MonsterDifficultyInfoList && MonsterDifficultyInfoList.Count > 0)
			{
				int levelPos = Mathf.Clamp(difficulty - 1, 0, MonsterDifficultyInfoList.Count - 1);
				return MonsterDifficultyInfoList[levelPos];
			}

			return null;
		}

		/// <summary>
		/// Example: with three entries, GetHP(2) reads index 1; an empty list gives 0.
		/// </summary>
		public float GetHP(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo)
			{
				return monsterInfo.HP;
			}

			return 0.0f;
		}

		public float GetPower(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo)
			{
				return monsterInfo.Power;
			}

			return 0.0f;
		}

		public float GetDefence(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo)
			{
				return monsterInfo.Defence;
			}

			return 0.0f;
		}

		public int GetKnockdownHitCounts(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);
			
			if (null != monsterInfo)
			{
				return monsterInfo.KnockdownHitCounts;
			}
			
			return 0;
		}

		public float GetKnockdownTimeDuration(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);
			
			if (null != monsterInfo)
			{
				return monsterInfo.KnockdownTimeDuration;
			}
			
			return 0.0f;
		}
		
		public float GetATBDeductRatio(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);
			
			if (null != monsterInfo)
			{
				return monsterInfo.ATBDeductRatio;
			}
			
			return 0.0f;
		}

		/// <summary>
		/// Returns the entry's own list, so changes the caller makes affect this MonsterInfo; null
		/// when there are no entries.
		/// </summary>
		public List<MonsterSkillTerms> GetSkillTermsList(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);
			
			if (null != monsterInfo)
			{
				return monsterInfo.SkillTermsList;
			}
			
			return null;
		}

		public DifficultyDropMapSchema GetDrop(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			return null != monsterInfo ? monsterInfo.Drop : null;
		}

		public uint GetDropID(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			// Gives 0 when there is no entry or no drop, the same value HasDrop treats as no drop.
			return null != monsterInfo && null != monsterInfo.Drop ? monsterInfo.Drop.ItemID : 0;
		}

		/// <summary>
		/// Takes a 0-based list index, not a 1-based difficulty, so index 1 is difficulty 2.
		/// Out-of-range indexes are ignored.
		/// </summary>
		public void SetDropByIndex(int index, DifficultyDropMapSchema drop)
		{
			if (null != MonsterDifficultyInfoList 
			    && index >= 0 && index < MonsterDifficultyInfoList.Count)
			{
				MonsterDifficultyInfoList[index].Drop = drop;
			}
		}

		/// <summary>
		/// A drop with ItemID 0 counts as no drop.
		/// </summary>
		public bool HasDrop(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo && null != monsterInfo.Drop)
			{
				return monsterInfo.Drop.ItemID != 0;
			}

			return false;
		}

		public int GetDropGold(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo)
			{
				return monsterInfo.DropGold;
			}

			return 0;
		}

		public int GetGiveExp(int difficulty)
		{
			MonsterDifficultyInfo monsterInfo = GetMonsterInfoByDifficulty(difficulty);

			if (null != monsterInfo)
			{
				return monsterInfo.GiveExp;
			}

			return 0;
		}
	}
}
