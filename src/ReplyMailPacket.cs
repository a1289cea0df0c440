/*
 * Defines two mail server replies: a mail list, and a single added mail that is gathered into a
 * reply group.
 */
using System.Collections.Generic;


namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyMailListPacket : PacketDeserializer<ReplyMailSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_MAIL_LIST;
		}
	}

	[ServerReply]
	public class ReplyMailAddPacket : PacketDeserializer<MailContentSchema>
	{
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_MAIL_ADD;
		}
		/// <summary>
		/// Adds a new packet to the group's list that carries this packet's Data, rather than
		/// adding this instance. The list is created on first use, and nothing happens when group
		/// is null.
		/// </summary>
		public override void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
			{
				if (group.ReplyMailAddPackets == null)
					group.ReplyMailAddPackets = new List<ReplyMailAddPacket>();
				ReplyMailAddPacket packet = new ReplyMailAddPacket();
				packet.Data = Data;
				group.ReplyMailAddPackets.Add(packet);
			}
		}
	}
}
