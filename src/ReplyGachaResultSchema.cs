/*
 * Defines the protobuf-net payload of a summon result: the drawn ItemID, the duplicate flag and
 * the Soul amount. Fields are matched by number, and any field at its default is left off the
 * wire.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a summon: the unit drawn. A duplicate is not added to the bag and is paid out
  /// as Soul instead.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGachaResultSchema")]
  public class ReplyGachaResultSchema : global::ProtoBuf.IExtensible
  {
    public ReplyGachaResultSchema() {}
    
    private uint _ItemID = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ItemID
    {
      get { return _ItemID; }
      set { _ItemID = value; }
    }
    /// <summary>
    /// false is the default and is not written, so a reply without this field decodes as a unit
    /// that is not a duplicate.
    /// </summary>
    private bool _IsDuplicate = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsDuplicate", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool IsDuplicate
    {
      get { return _IsDuplicate; }
      set { _IsDuplicate = value; }
    }
    /// <summary>
    /// Reads as 0 when the field is absent, like every uint here.
    /// </summary>
    private uint _Soul = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Soul
    {
      get { return _Soul; }
      set { _Soul = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
