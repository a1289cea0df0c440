/*
 * Protobuf-net contract with one repeated ulong field under tag 1, each GUID encoded as a varint.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Payload of a sell request: the GUIDs of the items sold.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestSellItemSchema")]
  public class RequestSellItemSchema : global::ProtoBuf.IExtensible
  {
    public RequestSellItemSchema() {}
    
    /// <summary>
    /// Readonly and created with the object, so callers add GUIDs to ItemList instead of assigning
    /// a list. It is not marked packed, so each GUID is written with its own tag, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ulong> _ItemList = new global::System.Collections.Generic.List<ulong>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<ulong> ItemList
    {
      get { return _ItemList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
