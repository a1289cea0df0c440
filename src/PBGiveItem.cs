/*
 * Defines a protobuf-net message with an item id and an amount. It uses the same tags and wire
 * types as ItemDef, so the two encode identically, and it is the element type of PBGiveItemPack's
 * list.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 领取物品
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBGiveItem")]
  public class PBGiveItem : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///物品id
    /// </summary>
    private int _id;

    /// <summary>
    ///物品数量
    /// </summary>
    private int _amount;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///物品id
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      // As with amount, a value of 0 is omitted on write and comes back as 0 when absent.
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    ///物品数量
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int amount
    {
      get { return _amount; }
      set { _amount = value; }
    }

    /// <summary>
    /// Unknown tags read into this object are kept here and written back out on the next
    /// serialization.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
