using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Spawns the battle's effects by name from the effect prefab folder (PathConfig
    /// EFFECT_PREFABS_PATH, e.g. "DamageText" loads "Prefabs/Effects/DamageText") through the
    /// object pool, and takes them back. Effects are placed under EffectRoot when one is set, so
    /// UI effects land on the battle canvas.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/BattleEffectManager")]
    public class BattleEffectManager : MonoBehaviour
    {
        /// <summary>
        /// Trail flown from a hero to its target (also used for hits reflected onto monsters).
        /// </summary>
        public string HeroBezierPathEffectName = "HeroBezierPath";

        /// <summary>
        /// Trail flown from a monster to its target (also used for hits reflected onto heroes).
        /// </summary>
        public string MonsterBezierPathEffectName = "MonsterBezierPath";

        public Transform EffectRoot;

        private static BattleEffectManager m_Instance = null;

        /// <summary>
        /// The manager of the battle scene, or a new one when the scene has none.
        /// </summary>
        public static BattleEffectManager Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = FindObjectOfType(typeof(BattleEffectManager)) as BattleEffectManager;
                }
                if (null == m_Instance)
                {
                    GameObject managerObject = new GameObject("BattleEffectManager");
                    m_Instance = managerObject.AddComponent<BattleEffectManager>();
                }
                return m_Instance;
            }
        }

        void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }

        public GameObject SpawnEffectByName(string effectName)
        {
            return SpawnEffectByName(effectName, Vector3.zero);
        }

        /// <summary>
        /// Returns null for an empty name or a name with no prefab.
        /// </summary>
        public GameObject SpawnEffectByName(string effectName, Vector3 position)
        {
            if (string.IsNullOrEmpty(effectName))
            {
                return null;
            }

            GameObject effect = ObjectSpawnPoolManager.Instance.SpawnObject(
                string.Format("{0}{1}", PathConfig.EFFECT_PREFABS_PATH, effectName), position, Quaternion.identity, true);
            if (null != effect)
            {
                if (null != EffectRoot)
                {
                    effect.transform.SetParent(EffectRoot, true);
                }
                effect.transform.position = position;
            }
            return effect;
        }

        /// <summary>
        /// Hands a spawned effect back to its pool; an object no pool knows is destroyed.
        /// </summary>
        public void RecycleObject(GameObject effect)
        {
            if (null != effect && !ObjectSpawnPoolManager.Instance.RecycleObject(effect))
            {
                Destroy(effect);
            }
        }

        /// <summary>
        /// Clears the trails a reused effect drew at its last place, so it does not streak from
        /// there to where it was spawned now.
        /// </summary>
        public void ResetTrail(GameObject effect)
        {
            if (null != effect)
            {
                foreach (TrailRenderer trail in effect.GetComponentsInChildren<TrailRenderer>(true))
                {
                    trail.Clear();
                }
            }
        }
    }
}
