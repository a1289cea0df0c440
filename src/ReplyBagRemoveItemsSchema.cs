/*
 * Lists the GUIDs of removed bag items as a repeated ulong at tag 1.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagRemoveItemsSchema")]
  public class ReplyBagRemoveItemsSchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagRemoveItemsSchema() {}
    
    /// <summary>
    /// The field is not packed, so each GUID is written with its own tag and varint. The readonly
    /// list is never null, decoding appends to it, and duplicates are kept as sent.
    /// </summary>
    private readonly List<ulong> _GUIDList = new List<ulong>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"GUIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<ulong> GUIDList
    {
      get { return _GUIDList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
} 

#pragma warning restore 1591, 0612, 3021
#endregion
