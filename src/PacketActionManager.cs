using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Hands every server reply to the registered systems, highest Priority first; systems of
	/// equal priority run in the order they registered.
	/// </summary>
	public class PacketActionManager
	{
		public const int Process_Priority_DEFAULT = 100;

		/// <summary>
		/// Runs after the default systems, so it reads the state they have just updated.
		/// </summary>
		public const int Process_Priority_LOW = 0;

		private static PacketActionManager m_Instance;

		private List<IPacketProcessable> m_Processors = new List<IPacketProcessable>();

		public static PacketActionManager Instance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = new PacketActionManager();
				}
				return m_Instance;
			}
		}

		private PacketActionManager()
		{
		}

		/// <summary>
		/// A processor registered twice is kept once.
		/// </summary>
		public void Register(IPacketProcessable processor)
		{
			if (null != processor && !m_Processors.Contains(processor))
			{
				m_Processors.Add(processor);
			}
		}

		public void Process(ServerRepliedPacketGroup group)
		{
			if (null == group)
			{
				return;
			}

			// A destroyed component compares equal to null; it is dropped, and its replacement
			// registers itself when it is created.
			m_Processors.RemoveAll(each => IsDestroyed(each));

			List<IPacketProcessable> processors = new List<IPacketProcessable>(m_Processors);
			List<int> order = new List<int>(processors.Count);
			for (int i = 0; i < processors.Count; ++i)
			{
				order.Add(i);
			}
			// Stable: ties keep the registration order.
			order.Sort((a, b) =>
			{
				int result = processors[b].Priority.CompareTo(processors[a].Priority);
				return (0 != result) ? result : a.CompareTo(b);
			});

			foreach (int index in order)
			{
				IPacketProcessable processor = processors[index];
				if (IsDestroyed(processor))
				{
					continue;
				}
				try
				{
					processor.Process(group);
				}
				catch (System.Exception e)
				{
					// One failing system must not keep the reply from the others.
					Debug.LogException(e);
				}
			}
		}

		private static bool IsDestroyed(IPacketProcessable processor)
		{
			Object unityObject = processor as Object;
			return null == processor || (null != (object)unityObject && unityObject == null);
		}
	}
}
