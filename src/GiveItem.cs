/*
 * Defines a protobuf-net reward message: three integer currency amounts under tags 1 to 3 and a
 * repeated list of item definitions under tag 4. It uses the same tags and wire types as
 * PBGiveItemPack, so bytes written by one can be read by the other.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 领取物品
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GiveItem")]
  public class GiveItem : global::ProtoBuf.IExtensible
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
    /// Get-only list that protobuf-net fills by appending one ItemDef per tag-4 entry; it is never
    /// null because it is created along with the object.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ItemDef> _itemList = new global::System.Collections.Generic.List<GalriVo.Inverse.ItemDef>();
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///领取金币
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int coin
    {
      // Zero amounts are left out of the output, so a reader cannot tell a zero reward from an
      // unset one.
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
    public global::System.Collections.Generic.List<GalriVo.Inverse.ItemDef> itemList
    {
      get { return _itemList; }
    }

    /// <summary>
    /// Returns the stored unknown fields, creating the holder only when createIfMissing is true.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
