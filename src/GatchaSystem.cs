/*
 * Provides a lazily created GatchaSystem component. The first read of Instance builds a new
 * GameObject, adds the component, registers the object with ManagerList and keeps it alive across
 * scene loads. Later reads return the same component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class GatchaSystem : MonoBehaviour
	{	
		private GatchaSystem() {}
		private static GatchaSystem m_Instance = null;
		public static GatchaSystem Instance
		{
			get {
				// Only the first read takes this branch, because m_Instance stays set from then
				// on.
				if (m_Instance == null)
				{
					GameObject newSingleton = new GameObject("GatchaSystem");
					m_Instance = newSingleton.AddComponent<GatchaSystem>();
					ManagerList.Instance.AddInToList(newSingleton);
					DontDestroyOnLoad(newSingleton);
				}
				return m_Instance;
			}
			
		}
		
		protected List<GatchaInfo> m_GatchaList;
	}
}
