/*
 * Builds a ring of gems as children of this object and decides whether a requested list of gem
 * types can be paid from unused gems. Execute checks the request with CheckMatch, then marks gems
 * used, preferring converted gems, then any gem of the type, then wild gems, and remembers them
 * for ConvertMatchedGemToA. Each unpaused frame, Update advances the recharge of one used gem per
 * original type, so gems of a type recharge one after another. Every query rescans the children,
 * so gems added elsewhere are seen at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/GamePlay/GemPoolComponent")]
    public class GemPoolComponent : MonoBehaviour
    {
		/// <summary>
		/// Set by the first instance to wake; later instances leave it unchanged.
		/// </summary>
		public static GemPoolComponent Current;
		
		[SerializeField]
		private GameObject m_GemPrefab;
		
		[SerializeField]
		protected int m_AttackCount = 2;
		
		[SerializeField]
		protected int m_DefenceCount = 2;
		
		[SerializeField]
		protected int m_SkillCount = 2;

		/// <summary>
		/// While set, Update stops advancing recharges; all other calls still work.
		/// </summary>
		private bool m_IsPaused = false;

		/// <summary>
		/// Gems marked used by the most recent Execute; cleared at the start of every call,
		/// including calls that fail.
		/// </summary>
		private List<GemComponent> m_UsedGemList = new List<GemComponent>();


        void Awake()
        {
			if (null == Current)
			{
				Current = this;
			}
        }

        void Start()
        {
        }

		public void Pause()
		{
			m_IsPaused = true;
		}

		public void Resume()
		{
			m_IsPaused = false;
		}

        void Update()
        {
			if (!m_IsPaused)
			{
				// Gets the gem already counting down, otherwise the used gem with the least time
				// left, or null when none is used.
				var gc = GetUpdateGemByType(GemComponent.GemType.GEM_TYPE_ATTACK);
				if (gc != null)
					gc.UpdateTime();
				
				gc = GetUpdateGemByType(GemComponent.GemType.GEM_TYPE_DEFENCE);
				if (gc != null)
					gc.UpdateTime();
				
				gc = GetUpdateGemByType(GemComponent.GemType.GEM_TYPE_SKILL);
				if (gc != null)
					gc.UpdateTime();
				
				// Selection is by original type, so only gems created as wild are advanced here;
				// CreateGemPool creates none.
				gc = GetUpdateGemByType(GemComponent.GemType.GEM_TYPE_WILD);
				if (gc != null)
					gc.UpdateTime();
			}
        }

		public void ClearGemList()
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gc in gemList)
			{
				// Destroy takes effect at the end of the frame, so the old gems still appear in
				// child queries until then, including right after this call inside CreateGemPool.
				Destroy(gc.gameObject);
			}
		}

		public void ResetState()
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gc in gemList)
			{
				gc.ResetState();
			}
		}

		public void CreateGemPool()
		{
			ClearGemList();
			int order = 0;
			// With the default counts, orders run 0 to 5: attack 0 and 1, defence 2 and 3, skill 4
			// and 5, matching the six angles in GemComponent.
			int totalGem = m_AttackCount + m_DefenceCount + m_SkillCount;
			// attack gem
			for (int i = 0; i < m_AttackCount; ++i)
			{
				AddGem(GemComponent.GemType.GEM_TYPE_ATTACK, order, totalGem);
				order++;
			}

			// defence gem
			for (int i = 0; i < m_DefenceCount; ++i)
			{
				AddGem(GemComponent.GemType.GEM_TYPE_DEFENCE, order, totalGem);
				order++;
			}

			// skill gem
			for (int i = 0; i < m_SkillCount; ++i)
			{
				AddGem(GemComponent.GemType.GEM_TYPE_SKILL, order, totalGem);
				order++; 
			}
		}

		public void AddGem(GemComponent.GemType type, int order, int total)
		{
			// Each gem starts at the origin; the Order setter repositions it when a GemContainer
			// object exists.
			GameObject go = Instantiate(m_GemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			if (go != null)
			{
				GemComponent gem = go.GetComponent("GemComponent") as GemComponent;
				if (gem != null)
				{
					go.transform.SetParent(gameObject.transform);

					// IsInGemPool must be set before OriginalGemType, whose setter loads images
					// chosen by that flag, and TotalGem before Order, which raises a zero total to
					// 1.
					gem.IsInGemPool = true;
					gem.OriginalGemType = type;
					gem.TotalGem = total;
					gem.Order = order;
				}
			}
		}

		public bool Execute(List<GemComponent.GemType> gemTypeList, float extraTimeRate, Action<bool> callback = null)
		{
			bool ret = false;
			m_UsedGemList.Clear();
			if (gemTypeList != null)
			{
				// No gem is marked used unless CheckMatch finds the whole request can be covered.
				ret = CheckMatch(gemTypeList);
				if (ret)
				{
					GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
					if (gemList != null && gemList.Length > 0)
					{
						// Each requested type takes at most one gem, chosen in up to three passes.
						foreach (var gemTypePair in gemTypeList)
						{
							bool isMatch = false;
							foreach (var gem in gemList)
							{
								// First pass prefers an unused gem converted to the requested
								// type, so converted gems are spent before native ones.
								if ((!gem.IsUsed) && 
								    (gem.OriginalGemType != gemTypePair) && 
								    (gem.AssignedGemType == gemTypePair))
								{
									isMatch = true;
									// The extra rate goes in before IsUsed is set, because the
									// setter reads FinalRecoveryTime to start the countdown.
									gem.ApplyExtraTimeRate(extraTimeRate);
									gem.IsUsed = true;
									m_UsedGemList.Add(gem);
									break;
								}
							}

							if (!isMatch)
							{
								foreach (var gem in gemList)
								{
									if ((!gem.IsUsed) && 
									    (gem.AssignedGemType == gemTypePair))
									{
										isMatch = true;
										gem.ApplyExtraTimeRate(extraTimeRate);
										gem.IsUsed = true;
										m_UsedGemList.Add(gem);
										break;
									}
								}
							}

							if (!isMatch)
							{
								// Last resort: any unused wild gem stands in for the requested
								// type.
								foreach (var gem in gemList)
								{
									if ((!gem.IsUsed) && 
									    (gem.AssignedGemType == GemComponent.GemType.GEM_TYPE_WILD))
									{
										isMatch = true;
										gem.ApplyExtraTimeRate(extraTimeRate);
										gem.IsUsed = true;
										m_UsedGemList.Add(gem);
										break;
									}
								}
							}
						}
					}
				}
			}
			// The callback receives the same result as the return value, including false for a
			// null list.
			if (callback != null)
			{
				callback(ret);
			}
			return ret;
		}

		public bool CheckMatch(List<GemComponent.GemType> gemTypeList)
		{
			int attackNum = CheckMatchByGemType(gemTypeList, GemComponent.GemType.GEM_TYPE_ATTACK);
			int defenceNum = CheckMatchByGemType(gemTypeList, GemComponent.GemType.GEM_TYPE_DEFENCE);
			int skillNum = CheckMatchByGemType(gemTypeList, GemComponent.GemType.GEM_TYPE_SKILL);
			int wildNum = CheckMatchByGemType(gemTypeList, GemComponent.GemType.GEM_TYPE_WILD);

			// Surpluses of specific types are clamped to 0 so only shortfalls stay negative, and
			// only spare wild gems can cover them. Example: requesting attack, attack, skill with
			// one unused attack, skill and wild gem gives -1 + 0 + 0 + 1 = 0, a match.
			attackNum = Mathf.Min(0, attackNum);
			defenceNum = Mathf.Min(0, defenceNum);
			skillNum = Mathf.Min(0, skillNum);

			return (attackNum + defenceNum + skillNum + wildNum >= 0);
		}

		public void ShowDebugInfo()
		{
			Debug.Log("==========================");
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				Debug.Log(string.Format("OriginalGemType: {0}, AssignedGemType: {1}, IsUsed: {2}, TimeLeft: {3}",
				                        gem.OriginalGemType.ToString(), gem.AssignedGemType.ToString(), gem.IsUsed.ToString(), gem.RechargeTimeLeft.ToString()));
			}
			Debug.Log("==========================");
		}
        
		protected int CheckMatchByGemType(List<GemComponent.GemType> gemTypeList, GemComponent.GemType type)
		{
			if (gemTypeList != null)
			{
				int match = 0;
				foreach (var gemTypePair in gemTypeList)
				{
					if (gemTypePair == type)
					{
						match++;
					}
				}

				// Types not requested count as 0, except wild, whose unused count minus any wild
				// requests is returned so spare wilds can offset shortfalls.
				if (match > 0 || type == GemComponent.GemType.GEM_TYPE_WILD)
				{
					int ret = 0;
					GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
					foreach (var gemTypePair in gemList)
					{
						if ((gemTypePair.AssignedGemType == type) && (!gemTypePair.IsUsed))
							ret++;
					}
					return ret - match;
				}
			}

			return 0;
		}

		protected GemComponent GetUpdateGemByType(GemComponent.GemType type)
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gc in gemList)
			{
				// A gem keeps IsUpdatingTime from its first tick until its use state changes, so a
				// started countdown is carried on until it finishes.
				if ((gc.OriginalGemType == type) && gc.IsUpdatingTime)
					return gc;
			}
			return GetMinGemRechargeTimeByType(type);
		}

		protected GemComponent GetMinGemRechargeTimeByType(GemComponent.GemType type)
		{
			GemComponent ret = null;
			float minTime = float.MaxValue;
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				// Only used gems qualify; the strict comparison keeps the first gem found on ties.
				if ((gem.OriginalGemType == type) && 
				    (gem.IsUsed) && 
				    (gem.RechargeTimeLeft < minTime))
				{
					minTime = gem.RechargeTimeLeft;
					ret = gem;
				}
			}
			
			return ret;
		}

		public List<GameObject> GetGemByType(GemComponent.GemType type)
		{
			List<GameObject> ret = new List<GameObject>();
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				// Matches on assigned type, so converted gems are listed under their new type.
				if (gem.AssignedGemType == type)
				{
					ret.Add(gem.gameObject);
				}
			}

			return ret;
		}

		public void ConvertAToB(int typeA, int typeB)
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				if (gem.AssignedGemType == (GemComponent.GemType)typeA)
				{
					// Each converted gem switches images only after its zoom completes.
					gem.ConvertToA((GemComponent.GemType)typeB);
				}
			}
		}
		public void ConvertMatchedGemToA(int typeA)
		{
			// Acts on the gems marked by the last Execute; after a failed Execute the list is
			// empty.
			for (int i = 0; i < m_UsedGemList.Count; ++i)
			{
				m_UsedGemList[i].ConvertToA((GemComponent.GemType)typeA);
			}
		}

		public void ResetGemByType(int type)
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				if (gem.AssignedGemType == (GemComponent.GemType)type)
				{
					// ResetState also converts the gem back to its original type, so it may leave
					// the requested type.
					gem.ResetState();
				}
			}
		}
        
		public void RandomResetWaitingGem()
		{
			List<GemComponent> availableGemList = new List<GemComponent>();

			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gc in gemList)
			{
				// Waiting means used but not yet counting down.
				if (gc.IsWaiting)
					availableGemList.Add(gc);
			}
			if (availableGemList.Count > 0)
			{
				// The integer Range excludes its upper bound, so every waiting gem is equally
				// likely.
				int i = UnityEngine.Random.Range(0, availableGemList.Count);
				availableGemList[i].ResetState();
			}
		}
        
		public void ResetWaitingGemByType(int type, int count)
		{
			int hasResetCount = 0;

			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				if ((gem.AssignedGemType == (GemComponent.GemType)type) && gem.IsWaiting)
				{
					gem.ResetState();

					hasResetCount++;
					// The limit is checked only after a reset, so a count of 0 or less still
					// resets the first waiting match.
					if (hasResetCount >= count)
						return;
				}
			}
		}

		public void ResetGemCDByType(int type)
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				if (gem.AssignedGemType == (GemComponent.GemType)type)
				{
					// Clears the cooldown but keeps each gem's assigned type.
					gem.ResetGemCD();
				}
			}
		}

		public void ApplyGemRecoveryTime(float recoveryTime)
		{
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				// Replaces the extra rate on every gem, which also rescales the bar of gems
				// already recharging.
				gem.ApplyExtraTimeRate(recoveryTime);
			}
		}
        
		public int GetInCDGemCountByType(GemComponent.GemType type)
		{
			int ret = 0;
			GemComponent[] gemList = GetComponentsInChildren<GemComponent>();
			foreach (var gem in gemList)
			{
				// Counts used gems by assigned type, whether or not they are currently counting
				// down.
				if ((gem.AssignedGemType == type) && gem.IsUsed)
					ret ++;
			}
			return ret;
		}
	}
}
