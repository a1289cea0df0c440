using System.Collections.Generic;

namespace GalriVo.Inverse
{
	[ServerReply]
	public class ReplyFriendList : PacketDeserializer<ReplyFriendDataListSchema>
	{
		/// <summary>
		/// Decodes one friend list; Tag tells which list (the tag of the request it answers).
		/// </summary>
		public override uint PacketID ()
		{
			return (uint)PacketIDType.REPLY_FRIEND_LIST;
		}

		/// <summary>
		/// A reply may carry several lists, so each one gets its own entry in the group. The list
		/// is created on first use.
		/// </summary>
		public override void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
			{
				if (group.ReplyFriendListPackets == null)
					group.ReplyFriendListPackets = new List<ReplyFriendList>();
				group.ReplyFriendListPackets.Add(this);
			}
		}
	}
}
