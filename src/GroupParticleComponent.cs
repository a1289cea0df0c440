/*
 * Treats all particle systems under this object as one effect: their lifetimes can be set or
 * shifted together, and each frame the object goes back to the spawn pool once none of its systems
 * is still alive.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/Effect/GroupParticleComponent.")]
    public class GroupParticleComponent : MonoBehaviour
    {
		public GroupParticleComponent()
		{
		}

		public float StartLiftTime
		{
			set 
			{
				ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem p in ps)
				{
					p.startLifetime = value;
				}
			}
		}

		public void AddStartLiftTime(float add)
		{
			ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in ps)
			{
				// Adds to each system's current start lifetime rather than replacing it.
				p.startLifetime += add;
			}
		}

        void Start()
        {
        }

        void Update()
        {
			bool isAlive = true;
			ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in ps)
			{
				// The object stays alive while any system is alive. An object with no particle
				// systems stays alive and is never recycled.
				isAlive = p.IsAlive();
				if (isAlive)
				{
					break;
				}
			}

			if (!isAlive)
			{
				ObjectSpawnPoolManager.Instance.RecycleObject(this.gameObject);
			}
        }
    }
}
