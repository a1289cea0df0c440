/*
 * Keeps a monster's skills as MonsterSkillComponent instances on a child holder object, chooses
 * which one is current, and reports that skill's timings scaled by an ATB speed ratio. SetupSkill
 * creates the holder through Init, empties it, adds one component per MonsterSkillTerms entry and
 * then calls AssignNextSkill. AssignNextSkill either keeps a multi-cycle skill running or picks a
 * new one through GetNextSkill, and it always ends in UpdateCurrentSkill, which updates the
 * calling count and refreshes the icon. Index and name lookups walk the holder's component order,
 * so an index is only meaningful for the current skill set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse {

[AddComponentMenu("Inverse/GamePlay/MonsterSkillPoolComponent")]
public class MonsterSkillPoolComponent : MonoBehaviour  {
	public MonsterSkillComponent CurrentMonsterSkill;
    private GameObject m_SkillList;
	private float m_SpeedRatio = 1.0f;

	/// <summary>
	/// Scaled by m_SpeedRatio, e.g. CDTime 4 after SetATBSpeedRatio(2) gives 4 * 0.5 = 2;
	/// CurrentCDTime below is the same value unscaled.
	/// </summary>
	public float CurrentSkillTime
	{
		get
		{
			if (null != CurrentMonsterSkill)
			{
				return (CurrentMonsterSkill.CDTime * m_SpeedRatio);
			}
			return 0;
		}
	}

	public float CurrentCDTime
	{
		get
		{
			if (null != CurrentMonsterSkill)
			{
				return (CurrentMonsterSkill.CDTime);
			}
			return 0;
		}
	}
	
	public float RandomStartTime
	{
		get
		{
			if (null != CurrentMonsterSkill)
			{
				return CurrentMonsterSkill.GetRandomStartATBValue() * m_SpeedRatio;
			}
			return 0;
		}
	}

	public void TriggerCurrentSkill()
	{
		if (null != CurrentMonsterSkill)
		{
			CurrentMonsterSkill.Trigger();
		}
	}
	
	public bool IsShowCastEffect
	{
		get
		{
			if (null != CurrentMonsterSkill)
			{
				return CurrentMonsterSkill.isShowCastEffect;
			}
			return false;
		}
	}

	void Start()
	{
	
	}

	void OnDestroy()
	{
		if (null != m_SkillList)
		{
			ClearSkillList();
			// The holder is emptied first and then destroyed, so its skill components and children
			// go away with it.
			DestroyImmediate(m_SkillList);
		}
	}
	
	void Init()
	{
		// Init always drops the current skill, so every SetupSkill starts with a fresh pick
		// instead of continuing an old skill.
		CurrentMonsterSkill = null;
		if (m_SkillList == null)
		{
			// The holder is made only once and later setups reuse it; it is parented to this
			// object so it moves and is destroyed with the monster.
			m_SkillList = new GameObject();
			if (m_SkillList != null)
			{
				m_SkillList.name = "SkilList";
				m_SkillList.transform.SetParent(transform);
			}
		}
	}
	
	/// <summary>
	/// Removes the skill components from the holder at once, so a new setup starts with none of
	/// the old terms, and destroys its child objects.
	/// </summary>
	void ClearSkillList()
	{
		if (m_SkillList != null)
		{
            foreach (MonsterSkillComponent skill in m_SkillList.GetComponents<MonsterSkillComponent>())
            {
                DestroyImmediate(skill);
            }
            foreach (Transform child in m_SkillList.transform)
            {
                // Destroy is deferred until the end of the frame, so unlike the skill components
                // the child objects still exist for the rest of this frame.
                Destroy(child.gameObject);
            }
		}
	}
	
	public bool SetupSkill(List<MonsterSkillTerms> skillList)
	{
		Init();
		ClearSkillList();
		if (skillList != null && m_SkillList != null)
		{
			foreach(MonsterSkillTerms each in skillList)
			{
				MonsterSkillComponent skill = m_SkillList.AddComponent<MonsterSkillComponent>();
				if (skill != null)
				{
					skill.SetupSkill(each);
				}
			}
			// With the current skill nulled by Init, this always goes through GetNextSkill; an
			// empty list still returns true, but then no skill is found and the current skill
			// stays null.
			AssignNextSkill();
			return true;
		}
		return false;
	}
	
	public void AssignNextSkill()
	{
		var monster = gameObject.GetComponent<MonsterComponent>();
		if (null != monster)
		{
			if (null != CurrentMonsterSkill)
			{
				// GetCurrentHPRatio is scaled by 100, so the bound checks work in percent, e.g.
				// ratio 0.45 gives 45.
				float currentHPPercentage = monster.GetCurrentHPRatio() * 100;
				// The current skill is kept for another cycle only when all four checks pass; any
				// single failure, such as the calling count being reached, makes a new pick.
				if (CurrentMonsterSkill.IsWinthinHealthBound(currentHPPercentage) 
				    && !CurrentMonsterSkill.IsReachedCallingCount()
				    && CurrentMonsterSkill.IsMultiple
				    && !CurrentMonsterSkill.IsReachedLastSkill)
				{
					CurrentMonsterSkill.MoveOnToNextCycle();
				}
				else
				{
					CurrentMonsterSkill = GetNextSkill(monster);
				}
			}
			else
			{
				CurrentMonsterSkill = GetNextSkill(monster);
			}
			UpdateCurrentSkill();	
		}
	}
	
	MonsterSkillComponent GetNextSkill(MonsterComponent monster)
	{
		if (null != monster)
		{
			MonsterSkillComponent[] skill = m_SkillList.GetComponents<MonsterSkillComponent>();
			float currentHPPercentage = monster.GetCurrentHPRatio() * 100;
			for(int i = 0; i < skill.Length; i++)
			{
				// The first eligible skill in component order that passes its roll wins.
				// Random.Range(0, 100) on ints yields 0 to 99, so Probability 30 passes on 30 of
				// 100 values and 100 or more always passes.
				if (skill[i].IsWinthinHealthBound(currentHPPercentage) && !skill[i].IsReachedCallingCount()
				    && Random.Range(0, 100) < skill[i].Probability)
				{
					skill[i].ResetSkill();
					return skill[i];
				}
			}
			// When no skill qualifies, there is no fallback: each skill's bound, count and
			// probability are logged and null is returned.
			Debug.Log(string.Format("CurrentMonsterHp: {0}", currentHPPercentage));
			for(int i = 0; i < skill.Length; i++ )
			{
				Debug.Log(string.Format("Skill Name: {0} bound: {1} call: {2}, prob: {3} ", skill[i].name, skill[i].IsWinthinHealthBound(currentHPPercentage), !skill[i].IsReachedCallingCount(), skill[i].Probability));
			}
			Debug.LogError("Couldn't find next proper skill!!!");
		}
		return null;
	}

	public void SetATBSpeedRatio(float newRatio)
	{
		// Times are divided by newRatio, e.g. newRatio 2 gives a ratio of 0.5 and halves
		// CurrentSkillTime and RandomStartTime.
		m_SpeedRatio = 1.0f/newRatio;
	}

	public void RestoreATBSpeedRatio()
	{
		m_SpeedRatio = 1;
	}

	public int GetCurrentSkillIndex()
	{
		if (CurrentMonsterSkill != null)
		{
			// The index is the position in the holder's GetComponents order, so it matches
			// SetCurrentSkillByIndex. Having no current skill also returns 0, which cannot be told
			// apart from the first skill.
			MonsterSkillComponent[] skills = m_SkillList.GetComponents<MonsterSkillComponent>();
			for(int i = 0; i < skills.Length; i++)
			{
				if (CurrentMonsterSkill == skills[i])
				{
					return i;
				}
			}
		}
		return 0;
	}

	public void SetCurrentSkillByIndex(int index)
	{
		if (null != m_SkillList)
		{
			MonsterSkillComponent[] skills = m_SkillList.GetComponents<MonsterSkillComponent>();
			// An out-of-range index leaves the current skill in place, but UpdateCurrentSkill
			// still runs on it and updates its calling count.
			if (index >= 0 && index < skills.Length)
			{
				CurrentMonsterSkill = skills[index];
				skills[index].ResetSkill();
			}
		}
		UpdateCurrentSkill();			
	}
	
	public void UpdateCurrentSkill()
	{
		if (null != CurrentMonsterSkill)
		{
			CurrentMonsterSkill.UpdateCallingCount();
			ShowMonsterSkillIconComponent showIconComponent = gameObject.GetComponent<ShowMonsterSkillIconComponent>();
			if (showIconComponent != null)
			{
				showIconComponent.UpdateSkillIcon(CurrentMonsterSkill.IconName);
			}
		}
	}

	public MonsterSkillComponent GetSkillByName(string skillName)
	{
		if (!string.IsNullOrEmpty(skillName))
		{
			MonsterSkillComponent[] skills = m_SkillList.GetComponents<MonsterSkillComponent>();
			for(int i = 0; i < skills.Length; i++)
			{
				// This is a substring match, so "Fire" returns the first skill whose SkillName
				// contains it anywhere.
				if (!string.IsNullOrEmpty(skills[i].SkillName) && skills[i].SkillName.Contains(skillName))
				{
					return skills[i];
				}
			}
		}
		return null;
	}
}

}
