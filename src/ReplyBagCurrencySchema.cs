/*
 * Carries two optional unsigned totals, Gold at tag 1 and Soul at tag 2, each encoded as a varint
 * and omitted when zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagCurrencySchema")]
  public class ReplyBagCurrencySchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagCurrencySchema() {}
    
    private uint _Gold = default(uint);
    /// <summary>
    /// For example, Gold = 300 encodes as tag byte 0x08 followed by 0xAC 0x02. Gold = 0 adds no
    /// bytes because it matches the DefaultValue.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }

    private uint _Soul = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"Soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Soul
    {
      get { return _Soul; }
      set { _Soul = value; }
    }
    /// <summary>
    /// Unknown tags met while decoding are kept here instead of being dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
