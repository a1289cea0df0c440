namespace GalriVo.Inverse
{
	/// <summary>
	/// Base of the protobuf packet readers: Data is the payload read as T. Marked ServerReply here,
	/// so every reader derived from it is found by the registry.
	/// </summary>
	[ServerReply]
	public abstract class PacketDeserializer<T> : IPacketReadable where T : class
	{
		public T Data { get; protected set; }

		public PacketDeserializer()
		{
		}

		public abstract uint PacketID ();

		/// <summary>
		/// Returns false when the payload cannot be read; Data is then null.
		/// </summary>
		public virtual bool Deserialize (byte[] data)
		{
			Data = GalriVo.Utility.Serializer.Deserialize<T>(data);
			return null != Data;
		}

		/// <summary>
		/// Adds this packet to the group, one per packet type.
		/// </summary>
		public virtual void Collect (ServerRepliedPacketGroup group)
		{
			if (group != null)
				group.Add(this);
		}
	}
}
