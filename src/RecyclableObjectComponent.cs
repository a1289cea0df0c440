using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Hands a pooled object back to ObjectSpawnPoolManager once its life time has passed. The pool
	/// calls Initialize each time it spawns the object, which starts the count again.
	/// </summary>
	[AddComponentMenu("Inverse/GamePlay/RecyclableObjectComponent")]
	public class RecyclableObjectComponent : MonoBehaviour
	{
		[SerializeField]
		private float m_LifeTime = 1.0f;
		private float m_ElapsedTime = 0.0f;

		public void Initialize()
		{
			m_ElapsedTime = 0.0f;
			enabled = true;
		}

		private void Update()
		{
			m_ElapsedTime += Time.deltaTime;
			if (m_ElapsedTime < m_LifeTime)
			{
				return;
			}
			// The component may sit on a child of the spawned object, so the pool is asked for
			// each object up the hierarchy until one of them is taken back.
			for (Transform t = transform; null != t; t = t.parent)
			{
				if (ObjectSpawnPoolManager.Instance.RecycleObject(t.gameObject))
				{
					return;
				}
			}
			enabled = false;
		}
	}
}
