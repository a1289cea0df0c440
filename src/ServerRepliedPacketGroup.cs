using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// The packets of one server reply, read by their readers: one packet of each reader type,
	/// looked up by type, plus lists for the packets that may come several times in a reply.
	/// </summary>
	public class ServerRepliedPacketGroup
	{
		private Dictionary<Type, IPacketReadable> m_Packets = new Dictionary<Type, IPacketReadable>();

		private List<EquipmentPacketInterface> m_ReplyEquipmentPackets = new List<EquipmentPacketInterface>();

		public ServerRepliedPacketGroup(ReplyPacketSchema replyPacketSchema)
		{
			ReplyPacketSchema = replyPacketSchema;
		}

		/// <summary>
		/// The reply as received, with the raw packets in their wire order.
		/// </summary>
		public ReplyPacketSchema ReplyPacketSchema { get; private set; }

		/// <summary>
		/// Null until the first mail-add packet of the reply is collected.
		/// </summary>
		public List<ReplyMailAddPacket> ReplyMailAddPackets { get; set; }

		/// <summary>
		/// Null until the first friend-list packet of the reply is collected.
		/// </summary>
		public List<ReplyFriendList> ReplyFriendListPackets { get; set; }

		/// <summary>
		/// Equip and unequip replies in wire order; empty, never null, when there is none.
		/// </summary>
		public ICollection<EquipmentPacketInterface> ReplyEquipmentPackets
		{
			get { return m_ReplyEquipmentPackets; }
		}

		/// <summary>
		/// A second packet of the same type replaces the first.
		/// </summary>
		public void Add(IPacketReadable packet)
		{
			if (null != packet)
			{
				m_Packets[packet.GetType()] = packet;
			}
		}

		public bool Contains<T>() where T : IPacketReadable
		{
			return m_Packets.ContainsKey(typeof(T));
		}

		/// <summary>
		/// The packet of type T, or null when the reply has none.
		/// </summary>
		public T ReplyPacket<T>() where T : IPacketReadable
		{
			IPacketReadable packet;
			if (m_Packets.TryGetValue(typeof(T), out packet))
			{
				return (T)packet;
			}
			return default(T);
		}
	}
}
