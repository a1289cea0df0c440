namespace GalriVo.Inverse
{
	/// <summary>
	/// A system that applies every server reply to its own state. PacketActionManager calls
	/// Process in Priority order, highest first.
	/// </summary>
	public interface IPacketProcessable
	{
		int Priority { get; }

		void Process(ServerRepliedPacketGroup group);
	}
}
