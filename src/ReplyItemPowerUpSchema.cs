/*
 * Defines the protobuf-net payload of a power-up reply: a signed success grade, the new total
 * experience and the new level. Fields are matched by ProtoMember number, and a value at 0 is not
 * written, so a reply that leaves out SuccessType decodes as a failure.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a power-up: SuccessType above 0 means it succeeded (its value grades the
  /// success); TotalExp and Level are the target's new values.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyItemPowerUpSchema")]
  public class ReplyItemPowerUpSchema : global::ProtoBuf.IExtensible
  {
    public ReplyItemPowerUpSchema() {}
    
    /// <summary>
    /// Signed, so a failure can arrive as 0 or a negative value; for example 0 and -1 both fail the
    /// above-0 test, and on a varint -1 takes ten bytes.
    /// </summary>
    private int _SuccessType = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"SuccessType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SuccessType
    {
      get { return _SuccessType; }
      set { _SuccessType = value; }
    }
    /// <summary>
    /// Unsigned, so it can never carry a negative experience value.
    /// </summary>
    private uint _TotalExp = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TotalExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint TotalExp
    {
      get { return _TotalExp; }
      set { _TotalExp = value; }
    }
    private int _Level = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
