/*
 * Protobuf-net contract of five optional fields under tags 1 to 5. When no identity exists,
 * RequestChangeDevice and RequestCreateNewAccount fill only PacketID and PacketData. The three
 * identity fields then keep their defaults and are not written.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The envelope of every request: who sends it (player, private id, session) and one packet,
  /// PacketID naming how the server reads PacketData. Counterpart of ReplyPacketSchema.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestSchema")]
  public class RequestSchema : global::ProtoBuf.IExtensible
  {
    public RequestSchema() {}
    
    /// <summary>
    /// Empty by default, which is also its DefaultValue, so an envelope without identity carries no
    /// player field at all.
    /// </summary>
    private string _PlayerID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PlayerID
    {
      get { return _PlayerID; }
      set { _PlayerID = value; }
    }
    private string _PrivateID = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PrivateID
    {
      get { return _PrivateID; }
      set { _PrivateID = value; }
    }
    /// <summary>
    /// A signed varint: a negative session ID takes ten bytes on the wire, while 0, the default, is
    /// skipped.
    /// </summary>
    private int _SessionID = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SessionID
    {
      get { return _SessionID; }
      set { _SessionID = value; }
    }
    /// <summary>
    /// Tells the server which schema PacketData holds, for example 261 for a device change; 0 is
    /// the default and would be left off the wire.
    /// </summary>
    private uint _PacketID = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PacketID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint PacketID
    {
      get { return _PacketID; }
      set { _PacketID = value; }
    }
    /// <summary>
    /// Null for a request without payload; then the field is not written.
    /// </summary>
    private byte[] _PacketData = null;
    /// <summary>
    /// Carries the packet's own schema already serialized, as a length-delimited byte field, so the
    /// envelope needs no knowledge of that schema.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"PacketData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] PacketData
    {
      get { return _PacketData; }
      set { _PacketData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
