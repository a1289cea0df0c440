using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Finds every reader marked [ServerReply] (directly or through its base) in this assembly
	/// and creates a fresh one for each packet id a reply carries.
	/// </summary>
	public static class ServerReplyRegistry
	{
		private static Dictionary<uint, Type> m_ReaderTypes;

		private static Dictionary<uint, Type> ReaderTypes
		{
			get
			{
				if (null == m_ReaderTypes)
				{
					m_ReaderTypes = FindReaderTypes();
				}
				return m_ReaderTypes;
			}
		}

		/// <summary>
		/// A new reader for the packet id, or null when no reader reads it.
		/// </summary>
		public static IPacketReadable CreatePacket(uint packetID)
		{
			Type readerType;
			if (ReaderTypes.TryGetValue(packetID, out readerType))
			{
				return (IPacketReadable)Activator.CreateInstance(readerType);
			}
			Debug.Log(string.Format("ServerReplyRegistry: no reader for packet {0} (0x{0:X8})", packetID));
			return null;
		}

		private static Dictionary<uint, Type> FindReaderTypes()
		{
			Dictionary<uint, Type> readerTypes = new Dictionary<uint, Type>();

			Type[] types;
			try
			{
				types = typeof(ServerReplyAttribute).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}

			// Sorted, so a clash between two readers is always resolved the same way.
			List<Type> typeList = new List<Type>(types);
			typeList.RemoveAll(each => null == each);
			typeList.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));

			foreach (Type type in typeList)
			{
				if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters)
				{
					continue;
				}
				if (!typeof(IPacketReadable).IsAssignableFrom(type) || !type.IsDefined(typeof(ServerReplyAttribute), true))
				{
					continue;
				}
				if (null == type.GetConstructor(Type.EmptyTypes))
				{
					Debug.LogError(string.Format("ServerReplyRegistry: {0} has no parameterless constructor", type.Name));
					continue;
				}

				uint packetID = ((IPacketReadable)Activator.CreateInstance(type)).PacketID();
				Type registered;
				if (readerTypes.TryGetValue(packetID, out registered))
				{
					Debug.LogError(string.Format("ServerReplyRegistry: {0} and {1} both read packet {2}", registered.Name, type.Name, packetID));
					continue;
				}
				readerTypes.Add(packetID, type);
			}
			return readerTypes;
		}
	}
}
