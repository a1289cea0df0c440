/*
 * Lazy singleton accessor. It reuses a TaskManager already present in the scene, and otherwise
 * creates one on a new GameObject. In both cases the GameObject is registered with ManagerList.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class TaskManager : TaskBasedManager
	{
		private static TaskManager m_Instance = null;
		public TaskManager() : base() { }

		public static TaskManager Instance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = GameObject.FindObjectOfType<TaskManager>();
					if (null != m_Instance
                        && null != m_Instance.gameObject)
					{
						ManagerList.Instance.AddInToList(m_Instance.gameObject);
					}
				}
				// Also reached when the scene search returned nothing.
				if (null == m_Instance)
				{
					GameObject taskManagerObj = new GameObject("TaskManager");
					m_Instance = taskManagerObj.AddComponent<TaskManager>();
					ManagerList.Instance.AddInToList(taskManagerObj);
				}
				return m_Instance;
			}
		}
	}
}
