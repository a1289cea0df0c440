/*
 * Tracks the monsters of an encounter in MonsterList and publishes the first instance as the
 * static Current. Counts and filtered lists split monsters by activeInHierarchy or by
 * HpPropertyComponent value. Kills are recorded as wave-encoded integer flags. SetTarget resolves
 * a forced target from TargetBuffComponent, updates each MonsterComponent's mark and passes the
 * result to HeroTeamComponent.Current. Random selection of inactive monsters is also provided.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{

[AddComponentMenu("Inverse/GamePlay/MonsterTeamComponent")]
public class MonsterTeamComponent : MonoBehaviour
{
    public List<GameObject> MonsterList = new List<GameObject>();
    public List<int> MonsterKilledList = new List<int>(8); // 记录击杀的敌人 
	public LevelComponent CurrentLevelComponent;

	private void Awake()
	{
		// Only the first instance to wake becomes Current; later ones do not replace it.
		if (null == Current)
		{
			Current = this;
		}
	}

	public void AddMonstersReference(GameObject monster)
	{
		MonsterList.Add(monster);
	}

	public void RemoveMonsterReference(GameObject monster)
	{
		MonsterList.Remove(monster);
	}

	public void RecordMonsterGetsKilled(GameObject monster)
	{
		if (null != CurrentLevelComponent)
		{
			// The WaveComponent serves only as a presence check; the flag itself comes from the
			// wave index and the monster's list position.
			WaveComponent wave = CurrentLevelComponent.CurrentWave.GetComponent<WaveComponent>();
			if (null != wave)
			{
				// Flag is max(0, waveIndex - 1) * 100 + list index, e.g. wave index 3 and monster
				// index 5 give 205. Wave indexes 0 and 1 both map to the 0 block, and a monster
				// missing from the list contributes -1.
				int killFlag = Mathf.Max(0, (CurrentLevelComponent.CurrentWaveIndex - 1)) * 100 + GetMonsterIndex(monster);
				// A repeated kill of the same flag is recorded only once.
				if (!MonsterKilledList.Contains(killFlag))
				{
					MonsterKilledList.Add(killFlag);
				}
			}
		}
	}

	public GameObject GetMonsterByInstanceID(int instanceID)
	{
		foreach(GameObject each in MonsterList)
		{
			if (each.GetInstanceID() == instanceID)
			{
				return each;
			}
		}
		return null;
	}

	public GameObject GetMonsterByIndex(int index)
	{
		if (MonsterList != null)
		{
			if (index >= 0 && index < MonsterList.Count)
			{
				return MonsterList[index];
			}
		}
		return null;
	}
	
	public GameObject GetAnotherLowestHPMonster(GameObject monster)
	{
		GameObject lowestMonster = null;
		// Starting at float.MaxValue, any alive monster with a MonsterComponent can become the
		// lowest; strict < keeps the earlier monster on ties.
		float currentHp = float.MaxValue;
        var aliveMonsters = GetAlivedMonsters();
        for (int i = 0; i < aliveMonsters.Count; i++)
		{
			if (aliveMonsters[i] != monster)
			{
				MonsterComponent monsterComponent = aliveMonsters[i].GetComponent<MonsterComponent>();
				if (monsterComponent != null && monsterComponent.CurrentHP < currentHp)
				{
					lowestMonster = aliveMonsters[i];
					currentHp = monsterComponent.CurrentHP;
				}
			}
		}
		// If no other alive monster has a MonsterComponent, the caller's own monster is returned
		// rather than null.
		return (null == lowestMonster) ? monster : lowestMonster;
	}

	public int MonsterCount()
	{
		return MonsterList.Count;
	}

	public int GetActiveMonsterCount()
	{
		int count = 0;
		for(int i = 0; i < MonsterList.Count; i++)
		{
			GameObject monster = MonsterList[i];
			if (monster != null && monster.activeInHierarchy)
			{
				++count;
			}
		}
		return count;
	}
	
	public int GetAlivedMonsterCount()
	{
		int count = 0;
		for(int i = 0; i < MonsterList.Count; i++)
		{
			GameObject monster = MonsterList[i];
			if (monster != null)
			{
				// A monster counts as alive only when it has an HpPropertyComponent above 0; one
				// without the component is counted as neither alive nor dead.
				HpPropertyComponent property = monster.GetComponent<HpPropertyComponent>();
			    if (property != null && property.Value > 0)
				{
					++count;
				}		
			}
		}
		return count;
	}

	public int GetInactiveMonsterCount()
	{
		int count = 0;
		for(int i = 0; i < MonsterList.Count; i++)
		{
			GameObject monster = MonsterList[i];
			if (monster != null && !monster.activeInHierarchy)
			{
				++count;
			}
		}
		return count;
	}
	
	public int GetDeadMonsterCount()
	{
		int count = 0;
		for(int i = 0; i < MonsterList.Count; i++)
		{
			GameObject monster = MonsterList[i];
			if (monster != null)
			{
				HpPropertyComponent property = monster.GetComponent<HpPropertyComponent>();
				if (property != null && property.Value <= 0)
				{
					++count;
				}		
			}
		}
		return count;
	}

	public void ForEach(Action<GameObject> action)
	{
		if ((null != action) && (null != MonsterList))
		{
			MonsterList.ForEach(action);
		}
	}

	public int GetMonsterIndex(GameObject monster)
	{
		if (null != monster)
		{
			// Matches by reference and returns -1 when the monster is not in the list.
			return MonsterList.FindIndex((GameObject each) => {return (monster == each);});
		}
		return -1;
	}

	public void SetTarget(GameObject target)
	{
        bool isForcedTarget = false;
        // The forced-target lookup runs before the enabled check, but its result is only used when
        // targeting is enabled.
        GameObject finalTarget = GetFinalTargetedMonster(target, out isForcedTarget);
		if (GamePlaySettings.Instance.IsTargetEnabled)
		{
			bool result = false;
            foreach (GameObject monster in MonsterList)
            {
				if (monster == null)
				{
					continue;
				}
				MonsterComponent monsterComponent = monster.GetComponent<MonsterComponent>();
				if (monsterComponent != null)
				{
					// Only the final target is marked; every other monster with a MonsterComponent
					// has its mark cleared in the same pass.
					if (monster == finalTarget)
					{
						result = monsterComponent.MarkAsTarget(true, isForcedTarget);
					}
					else
					{
						monsterComponent.MarkAsTarget(false, false);
					}
				}
            }
			// The hero team's target is set only when MarkAsTarget reports success; otherwise, or
			// when targeting is disabled, it is cleared to null.
			if (result)
			{
				HeroTeamComponent.Current.SetCurrentTarget(finalTarget);
				return; 
			}
		}
		HeroTeamComponent.Current.SetCurrentTarget(null);	
	}

	public void UnTarget(GameObject target)
	{
		// Acts only when the given monster is the hero team's current target, so untargeting any
		// other monster does nothing.
		if ((null != target) && (HeroTeamComponent.Current.GetCurrentTarget() == target))
		{
			MonsterComponent monster = target.GetComponent<MonsterComponent>();
			if (monster != null)
			{
				monster.MarkAsTarget(false, false);
				HeroTeamComponent.Current.SetCurrentTarget(null);
			}
		}
	}

	public List<GameObject> GetActiveMonsters()
	{
		return MonsterList.FindAll((GameObject monster) => {
            if (null != monster)
            {
                return monster.activeInHierarchy;
            }
            return false;
        });
	}
	
	public List<GameObject> GetAlivedMonsters()
	{
        return MonsterList.FindAll(monster => {
            if (null != monster)
            {
                HpPropertyComponent property = monster.GetComponent<HpPropertyComponent>();
                if (null != property)
                {
                    return property.Value > 0;
                }
            }
            return false;
        });
	}

	public List<GameObject> GetInactiveMonsters()
	{
		return MonsterList.FindAll((GameObject monster) => {
			if (null != monster)
			{
				return !monster.activeInHierarchy;
			}
			return false;
		});
	}
	
	public List<GameObject> GetDeadMonsters()
	{
		return MonsterList.FindAll((GameObject monster) => {
			if (null != monster)
			{
				HpPropertyComponent property = monster.GetComponent<HpPropertyComponent>();
				if (null != property)
				{
					return property.Value <= 0;
				}
			}
			return false;
		});
	}

	/// <summary>
	/// Shuffles uniformly, then keeps at most count entries. Returns null while no
	/// Current instance exists.
	/// </summary>
	public List<GameObject> GetInactiveMonstersByCount(int count)
	{
		if (Current != null)
		{
			List<GameObject> monsters = GetInactiveMonsters();
			// A negative count becomes 0 and yields an empty list; a count above the number of
			// inactive monsters returns all of them.
			count = Mathf.Clamp(count, 0, monsters.Count);
			for (int i = monsters.Count - 1; i > 0; i--)
			{
				// The int overload of Random.Range excludes its upper bound, so j runs from 0 to i
				// inclusive.
				int j = UnityEngine.Random.Range(0, i + 1);
				GameObject tmp = monsters[i];
				monsters[i] = monsters[j];
				monsters[j] = tmp;
			}
			if (monsters.Count > count)
			{
				monsters.RemoveRange(count, monsters.Count - count);
			}
			return monsters;
		}
		return null;
	}

	public int Comparision(GameObject lhs, GameObject rhs)
	{
		// The arguments are ignored. Range(0, 99) gives 0 to 98, and even values return -1, odd
		// values return 1.
		if (UnityEngine.Random.Range(0, 99) % 2 == 0)
		{
			return -1;
		}
		return 1;
	}

    protected GameObject GetFinalTargetedMonster(GameObject target, out bool isForcedTarget)
    {
        GameObject finalTarget = target;
        float leastTime = float.MaxValue;
		isForcedTarget = false;

        List<GameObject> monsters = GetAlivedMonsters();
        foreach(GameObject each in monsters)
        {
            TargetBuffComponent component = each.GetComponent<TargetBuffComponent>();
            if (null != component)
            {
                // Picks the alive monster whose TargetBuffComponent has the smallest
                // TotalDeltaTime, and <= lets a later monster win a tie. If no alive monster has
                // the buff, the requested target is kept and isForcedTarget stays false.
                if (component.TotalDeltaTime <= leastTime)
				{
					finalTarget = each;
					isForcedTarget = true;
					leastTime = component.TotalDeltaTime;
				}
            }
        }
        return finalTarget;
    }

	public void ModifyMonsterHP(int index, float value)
	{
		// An out-of-range index, a null entry or a missing HpPropertyComponent is ignored
		// silently.
		if (index >= 0 && index < MonsterList.Count)
		{
			GameObject monster = MonsterList[index];
			if (null != monster)
			{
				var hp = monster.GetComponent<HpPropertyComponent>();
				if (null != hp)
				{
					hp.Initialize(value, 0, value);
				}
			}
		}
	}

    public static MonsterTeamComponent Current = null;
}


}
