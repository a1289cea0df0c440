/*
 * Reads a ReplyTeamSchema server reply by implementing IPacketReadable directly.
 */
namespace GalriVo.Inverse
{
	[ServerReply]
	public class TeamInfoPacket : IPacketReadable
	{
		public ReplyTeamSchema Data { get; private set; }

		public uint PacketID ()
		{
			return (uint)(PacketIDType.REPLY_TEAM_INFO);
		}

		/// <summary>
		/// Returns false when the serializer yields null, which leaves Data null.
		/// </summary>
		public bool Deserialize (byte[] data)
		{
			Data = GalriVo.Utility.Serializer.Deserialize<ReplyTeamSchema>(data);
			return null != Data;
		}

		/// <summary>
		/// Adds this packet itself to the group, and ignores a null group.
		/// </summary>
		public void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
				group.Add(this);
		}
	}

}
