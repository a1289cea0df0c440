/*
 * Defines the one-field protobuf-net payload of a bag expansion reply. A Size of 0 is not written,
 * so a reply with 0 and a reply with no Size field both decode as 0.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a bag expansion: the bag's new size.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagExpendSchema")]
  public class ReplyBagExpendSchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagExpendSchema() {}
    
    private int _Size = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Size
    {
      get { return _Size; }
      set { _Size = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
