/*
 * Defines a protobuf-net reward pack of coin, soul and crystal totals plus a repeated list of
 * PBGiveItem entries. PBMailItemPack embeds it as its tag-3 payload, and its tags match
 * GiveItem's, so either class can read the other's bytes.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 领取物品
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBGiveItemPack")]
  public class PBGiveItemPack : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///领取金币
    /// </summary>
    private int _coin;

    /// <summary>
    ///领取灵魂
    /// </summary>
    private int _soul;

    /// <summary>
    ///水晶
    /// </summary>
    private int _crystal;
    /// <summary>
    /// Readonly and created up front, so callers add items through the getter without a null check;
    /// deserializing appends each tag-4 entry here in wire order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.PBGiveItem> _itemList = new global::System.Collections.Generic.List<GalriVo.Inverse.PBGiveItem>();
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///领取金币
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int coin
    {
      // TwosComplement gives a plain varint: 1000 coins take two bytes and a negative total takes
      // ten, while 0 is not written at all.
      get { return _coin; }
      set { _coin = value; }
    }

    /// <summary>
    ///领取灵魂
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int soul
    {
      get { return _soul; }
      set { _soul = value; }
    }

    /// <summary>
    ///水晶
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int crystal
    {
      get { return _crystal; }
      set { _crystal = value; }
    }
    [global::ProtoBuf.ProtoMember(4, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.PBGiveItem> itemList
    {
      get { return _itemList; }
    }

    /// <summary>
    /// Creates the unknown-field holder lazily, only when createIfMissing is true.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
