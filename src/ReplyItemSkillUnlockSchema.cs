/*
 * Defines the protobuf-net payload of a skill unlock reply, holding the item's 64-bit GUID and its
 * unlocked skill count. Fields are matched by number, and zeros are left off the wire.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a skill unlock: the item and its new number of unlocked skills.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyItemSkillUnlockSchema")]
  public class ReplyItemSkillUnlockSchema : global::ProtoBuf.IExtensible
  {
    public ReplyItemSkillUnlockSchema() {}
    
    /// <summary>
    /// As a ulong on a varint, the GUID keeps all 64 bits; a missing GUID reads as 0.
    /// </summary>
    private ulong _GUID = default(ulong);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    /// <summary>
    /// A count of 0 is not written, so an absent field reads as no unlocked skills.
    /// </summary>
    private int _UnlockSkillNumber = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"UnlockSkillNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int UnlockSkillNumber
    {
      get { return _UnlockSkillNumber; }
      set { _UnlockSkillNumber = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
