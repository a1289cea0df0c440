/*
 * Wraps a repeated list of BagItemSchema at tag 1 as the reply listing items added to the bag.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagAddItemsSchema")]
  public class ReplyBagAddItemsSchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagAddItemsSchema() {}
    
    /// <summary>
    /// The list is readonly and created eagerly, so ItemList is never null. Decoding appends items
    /// into this instance, and an empty list writes nothing.
    /// </summary>
    private readonly List<global::GalriVo.Inverse.BagItemSchema> _ItemList = new List<global::GalriVo.Inverse.BagItemSchema>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::GalriVo.Inverse.BagItemSchema> ItemList
    {
      get { return _ItemList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
} 

#pragma warning restore 1591, 0612, 3021
#endregion
