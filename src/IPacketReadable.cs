namespace GalriVo.Inverse
{
	/// <summary>
	/// A reader of one server packet: PacketID names the packet it reads, Deserialize reads the
	/// payload, and Collect puts the result into the reply's group.
	/// </summary>
	public interface IPacketReadable
	{
		uint PacketID();

		bool Deserialize(byte[] data);

		void Collect(ServerRepliedPacketGroup group);
	}
}
