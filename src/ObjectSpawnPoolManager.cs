/*
 * Reuses instantiated copies of prefabs through pools keyed by Resources path or by prefab name.
 * ObjectSpawnPoolManager is a lazily found or created singleton that owns one ObjectSpawnPool per
 * key, each pool under a named child of the manager. A pool keeps a free list and an in-use list:
 * spawning takes the oldest free object or instantiates a new one, and recycling moves an object
 * back, deactivates it and sends OnRecycled. Path keys and name keys share one dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	internal class ObjectSpawnPool
	{
		public int SpawnLimit = 100;
		public bool HasSpawnedLimit;
		internal ObjectSpawnPool(Transform rootTransform, GameObject prefab)
		{
			m_Prefab = prefab;
			m_FreeObjects = new List<GameObject>(2);
			m_InUsedObjects = new List<GameObject>(2);

			// The pool's container object is named after the prefab, and recycled objects are
			// parented under it.
			m_Name = prefab.name;
			m_PoolGameObject = new GameObject(m_Name);
			if (null != m_PoolGameObject)
			{
				m_PoolGameObject.transform.SetParent(rootTransform);
				m_FreeObjectRoot = m_PoolGameObject.transform;
			}
		}

		internal void Destroy()
		{
			m_Prefab = null;
			// Both lists are destroyed immediately, including in-use objects that are still out in
			// the scene.
			for (int i = 0; i < m_FreeObjects.Count; i++)
			{
                Object.DestroyImmediate(m_FreeObjects[i]);
			}
			m_FreeObjects.Clear();

			for (int i = 0; i < m_InUsedObjects.Count; i++)
			{
                Object.DestroyImmediate(m_InUsedObjects[i]);
			}
			m_InUsedObjects.Clear();

			m_FreeObjectRoot = null;

			if (null != m_PoolGameObject)
			{
				Object.DestroyImmediate(m_PoolGameObject);
			}
		}

		internal void ShowDebugInfo()
		{
		}

		internal void Preload(int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Preloaded copies go straight to the free list as instantiated, at the origin,
				// without being reparented or deactivated here.
				m_FreeObjects.Add(SpawnNewObject(Vector3.zero, Quaternion.identity));
			}
			ShowDebugInfo();
		}

		private GameObject SpawnNewObject(Vector3 position, Quaternion rotation)
		{
			if (null != m_Prefab)
			{
				return Object.Instantiate(m_Prefab, position, rotation) as GameObject;
			}
			return null;
		}

		internal void Recycle(GameObject spawnedObject)
		{
			if (null != spawnedObject)
			{
				m_InUsedObjects.Remove(spawnedObject);
				m_FreeObjects.Add(spawnedObject);
				spawnedObject.transform.SetParent(m_FreeObjectRoot);
				spawnedObject.SetActive(false);
				// DontRequireReceiver lets objects without an OnRecycled handler be recycled
				// without an error.
				spawnedObject.SendMessage("OnRecycled", SendMessageOptions.DontRequireReceiver);
			}
			ShowDebugInfo();
		}

		internal GameObject SpawnObject(Vector3 position, Quaternion rotation, bool activateObject)
		{
			//Check if it reaches spawned limit
			if (HasSpawnedLimit && (m_InUsedObjects.Count >= SpawnLimit))
			{
				GameObject firstInUsedObject = m_InUsedObjects[0];
				m_InUsedObjects.RemoveAt(0);
				m_FreeObjects.Add(firstInUsedObject);
			}

			if (m_FreeObjects.Count > 0)
			{
				// Spawned the free object
				var freeObject = m_FreeObjects[0];
				m_FreeObjects.RemoveAt(0);
				m_InUsedObjects.Add(freeObject);
				freeObject.SetActive(activateObject);
				InitializeRecyclableObject(freeObject);
				// Detached to the scene root, so the local position and rotation set next act as
				// world values.
				freeObject.transform.SetParent(null);
				freeObject.transform.localPosition = position;
				freeObject.transform.localRotation = rotation;
				ShowDebugInfo();
				return freeObject;
			}
			else
			{
				// Spawned new object
				var newObject = SpawnNewObject(position, rotation);
				if (null != newObject)
				{
					// A newly instantiated object is already at the requested pose and at the
					// scene root, so it is only registered as in use.
					m_InUsedObjects.Add(newObject);
					newObject.SetActive(activateObject);
					InitializeRecyclableObject(newObject);
					ShowDebugInfo();
					return newObject;
				}
			}
			return null;
		}

		private void InitializeRecyclableObject(GameObject recyclableObject)
		{
			if (null != recyclableObject)
			{
				// Only the first RecyclableObjectComponent found on the object or its children is
				// initialized.
				var iRecyclableObject = recyclableObject.GetComponentInChildren<RecyclableObjectComponent>();
				if (null != iRecyclableObject)
				{
					iRecyclableObject.Initialize();
				}
			}
		}

		internal bool Contains(GameObject spawnedObject)
		{
			return (m_FreeObjects.Contains(spawnedObject) || m_InUsedObjects.Contains(spawnedObject));
		}

		internal void DebugLog()
		{
			int totalObjects = m_FreeObjects.Count + m_InUsedObjects.Count;
            Debug.Log(string.Format("Total spawned objects: {0}, Free: {1}, InUsed: {2}", totalObjects, m_FreeObjects.Count, m_InUsedObjects.Count));
		}

		private GameObject m_Prefab;
		private List<GameObject> m_FreeObjects;
		private List<GameObject> m_InUsedObjects;

		private Transform m_FreeObjectRoot;
		private GameObject m_PoolGameObject;
		private string m_Name;
	}


	[AddComponentMenu("Inverse/GamePlay/ObjectSpawnPoolManager")]
	public class ObjectSpawnPoolManager : MonoBehaviour
	{
		private Dictionary<string, ObjectSpawnPool> m_ObjectSpawnPools;
		public List<string> DebugObjectNameList = new List<string>();
		
		public static ObjectSpawnPoolManager Instance
		{
			get
			{
				if (null == m_Instance)
				{
                    // First access searches the scene for an existing manager and creates one only
                    // if none is found.
                    m_Instance = FindObjectOfType(typeof(ObjectSpawnPoolManager)) as ObjectSpawnPoolManager;
				}
				if (null == m_Instance)
				{
					var objectSpawnPoolManager = new GameObject("ObjectSpawnPoolManager");
					m_Instance = objectSpawnPoolManager.AddComponent<ObjectSpawnPoolManager>();
				}
				return m_Instance;
			}
		}
		
		private static ObjectSpawnPoolManager m_Instance = null;

		private void Awake()
		{
			// AddComponent in Instance runs Awake at once, so the dictionary exists before the
			// created manager is returned.
			m_ObjectSpawnPools = new Dictionary<string, ObjectSpawnPool>(2);
		}

		public void PreloadObjectPool(string prefabPath, int objectCount)
		{
			ObjectSpawnPool objectSpawnPool = null;
			// If a pool already exists under this path, nothing is preloaded, even when
			// objectCount is larger than the pool.
			if (!m_ObjectSpawnPools.TryGetValue(prefabPath, out objectSpawnPool))
			{
                ObjectSpawnPool newPool = CreateNewObjectSpawnPool(prefabPath);
				if (null != newPool)
				{
					m_ObjectSpawnPools.Add(prefabPath, newPool);
                    newPool.Preload(objectCount);
				}
			}
		}

		public void OnDestroy()
		{
			// Only the static reference is cleared here; the next Instance access finds or creates
			// a manager again.
			m_Instance = null;
		}

		public GameObject SpawnObject(string prefabPath, bool activateObject = true)
		{
			return SpawnObject(prefabPath, Vector3.zero, Quaternion.identity, activateObject);
		}

		public GameObject SpawnObject(string prefabPath, Vector3 position, Quaternion rotation, bool activateObject = true)
		{
			ObjectSpawnPool objectSpawnPool = null;
			if (m_ObjectSpawnPools.TryGetValue (prefabPath, out objectSpawnPool)) {
				return objectSpawnPool.SpawnObject(position, rotation, activateObject);
			}

			ObjectSpawnPool newPool = CreateNewObjectSpawnPool(prefabPath);
			if (null != newPool)
			{
				m_ObjectSpawnPools.Add(prefabPath, newPool);
				return newPool.SpawnObject(position, rotation, activateObject);
			}
			return null;
		}

		public GameObject SpawnObject(GameObject prefab, bool activateObject = true)
		{
			return SpawnObject(prefab, Vector3.zero, Quaternion.identity, activateObject);
		}
		
		public GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation, bool activateObject = true)
		{
			if (null != prefab)
			{
				ObjectSpawnPool objectSpawnPool = null;
				// Pools are keyed by prefab.name, so different prefabs sharing a name spawn from
				// whichever pool was created first.
				if (m_ObjectSpawnPools.TryGetValue (prefab.name, out objectSpawnPool)) {
					return objectSpawnPool.SpawnObject(position, rotation, activateObject);
				}

				ObjectSpawnPool newPool = CreateNewObjectSpawnPool(prefab);
				if (null != newPool)
				{
					m_ObjectSpawnPools.Add(prefab.name, newPool);
					return newPool.SpawnObject(position, rotation, activateObject);
				}
			}
			return null;
		}

		public bool RecycleObject(GameObject recycleObject)
		{
			if (null != recycleObject)
			{
				// Each pool is checked in turn; an object no pool holds is left untouched and
				// false is returned.
				foreach (var objectSpawnPool in m_ObjectSpawnPools) 
				{
					if (objectSpawnPool.Value.Contains(recycleObject))
					{
						objectSpawnPool.Value.Recycle(recycleObject);
						return true;
					}
				}
			}
			return false;
		}

		private ObjectSpawnPool CreateNewObjectSpawnPool(string prefabPath)
		{
            if (!string.IsNullOrEmpty(prefabPath))
            {
                // A path that Resources.Load cannot resolve to a GameObject yields no pool, and
                // the caller returns null.
                return CreateNewObjectSpawnPool(Resources.Load(prefabPath) as GameObject);
            }
            return null;
		}

		private ObjectSpawnPool CreateNewObjectSpawnPool(GameObject prefab)
		{
			if (null != prefab)
			{
				return new ObjectSpawnPool(gameObject.transform, prefab);
			}
			return null;
		}
	}

}
