/*
 * Defines a protobuf-net message that pairs an integer item id with an integer amount. It is the
 * element type of GiveItem's item list.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 物品定义
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemDef")]
  public class ItemDef : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///物品ID
    /// </summary>
    private int _id;

    /// <summary>
    ///物品数量
    /// </summary>
    private int _amount;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///物品ID
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      // An id of 0 equals the default and is not written, so after reading it cannot be told apart
      // from a missing id.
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
      // Plain varint encoding: an amount of 5 takes one byte, 200 takes two, and a negative amount
      // takes ten.
      get { return _amount; }
      set { _amount = value; }
    }

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
