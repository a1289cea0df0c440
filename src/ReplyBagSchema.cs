/*
 * Carries a bag snapshot: three unsigned totals, a signed Size, and the item list at tag 5. Each
 * scalar is omitted on the wire when zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagSchema")]
  public class ReplyBagSchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagSchema() {}
    
    /// <summary>
    /// Gold and Soul use tags 1 and 2 with the same types and encoding as ReplyBagCurrencySchema,
    /// so both messages read those bytes the same way.
    /// </summary>
    private uint _Gold = default(uint);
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

    private uint _Crystal = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Crystal
    {
      get { return _Crystal; }
      set { _Crystal = value; }
    }

    /// <summary>
    /// Size is a signed int on a TwosComplement varint, so a negative value costs ten bytes. Zero
    /// is omitted and reads back as 0.
    /// </summary>
    private int _Size = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"Size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int Size
    {
      get { return _Size; }
      set { _Size = value; }
    }

    /// <summary>
    /// Repeated BagItemSchema entries at tag 5, each written as its own length-delimited element.
    /// The list starts empty and is filled in place during decode.
    /// </summary>
    private readonly List<global::GalriVo.Inverse.BagItemSchema> _ItemList = new List<global::GalriVo.Inverse.BagItemSchema>();
    [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
