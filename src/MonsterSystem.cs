/*
 * Keeps the current level's monsters in a dictionary keyed by enemy id, inside a lazily created
 * singleton component that survives scene loads. SetupMonsters rebuilds the map from the level's
 * enemy list and difficulty data, and GetMonsterByID looks entries up, returning null for unknown
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;
using static GalriVo.Inverse.LevelContent;

namespace GalriVo.Inverse
{
    // 怪物系統
    // MonsterSystem
    public class MonsterSystem : MonoBehaviour
    {
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        // 必要方法及數值
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++
        // 建構
        private MonsterSystem()
        {
            MonsterInfoMap = new Dictionary<int, MonsterInfo>();
        }
        // 實體
        private static MonsterSystem m_Instance;


        // 資料
        public Dictionary<int, MonsterInfo> MonsterInfoMap;


        // 取得實體
        public static MonsterSystem Instance
        {
            get
            {
                // On first access a new GameObject is created, given this component, handed to
                // ManagerList and marked DontDestroyOnLoad; later accesses return the same
                // instance.
                if (null == m_Instance)
                {
                    GameObject MonsterSystemGameObject = new GameObject("MonsterSystem");

                    m_Instance = MonsterSystemGameObject.AddComponent<MonsterSystem>();

                    ManagerList.Instance.AddInToList(MonsterSystemGameObject);

                    DontDestroyOnLoad(MonsterSystemGameObject);

                }

                return m_Instance;
            }
        }
        // ++++++++++++++++++++++++++++++++++++++++++++++++++++



        // 設置怪物名單
        public bool SetupMonsters(List<EnemyProperty>enemyList, List<DifficultyInfo> difficultyInfoList)
        {
            // A null list returns false and keeps the old map.
            if (null == enemyList)
            {
                return false;
            }

            // The map is replaced, not cleared, so monsters from a previous setup are dropped; a
            // repeated id in enemyList makes Dictionary.Add throw.
            MonsterInfoMap = new Dictionary<int, MonsterInfo>();

            foreach (EnemyProperty property in enemyList)
            {
                MonsterInfoMap.Add(property.id, new MonsterInfo(property, difficultyInfoList));
            }

            return true;
        }

        public MonsterInfo GetMonsterByID(int id)
        {
            if (null != MonsterInfoMap)
            {
                if (MonsterInfoMap.ContainsKey(id))
                {
                    return MonsterInfoMap[id];
                }
            }

            return null;
        }
    }
}
