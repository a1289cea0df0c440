/*
 * Protobuf-net contract with two uint stage IDs under tags 1 and 2, each encoded as a plain
 * varint.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The two stages of the world challenge act now open; 0 when none is open.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyWorldChallengeLevelSchema")]
  public class ReplyWorldChallengeLevelSchema : global::ProtoBuf.IExtensible
  {
    public ReplyWorldChallengeLevelSchema() {}
    
    /// <summary>
    /// Starts at 0, and 0 is also its DefaultValue, so protobuf-net leaves the field off the wire
    /// when it is 0; an unset stage and an explicit 0 read back the same.
    /// </summary>
    private uint _Level1ID = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Level1ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Level1ID
    {
      get { return _Level1ID; }
      set { _Level1ID = value; }
    }
    /// <summary>
    /// Handled like Level1ID but under tag 2; for example, a message carrying only tag 1 decodes
    /// with Level2ID = 0.
    /// </summary>
    private uint _Level2ID = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Level2ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Level2ID
    {
      get { return _Level2ID; }
      set { _Level2ID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
