/*
 * A protobuf-net message for one hero entry of the soul store. The serializer builds it through
 * the parameterless constructor and fills members by tag number, so a member absent from the data
 * keeps its initializer value. The nested StoreTrigger message carries the entry's availability
 * rules.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// A hero sold for soul: id is its unit id; onsale is the sale price, -1 when there is no sale.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreUnitData")]
  public class StoreUnitData : global::ProtoBuf.IExtensible
  {
    public StoreUnitData() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _cost = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    /// <summary>
    /// The initializer and DefaultValue are both -1, so a price of -1 is never written and an
    /// absent tag 3 reads back as no sale. Under TwosComplement any other negative price would be
    /// written as a plain ten-byte varint.
    /// </summary>
    private int _onsale = -1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"onsale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(-1)]
    public int onsale
    {
      get { return _onsale; }
      set { _onsale = value; }
    }
    /// <summary>
    /// A flag at tag 4 of its own, separate from the dateEnabled inside trigger.
    /// </summary>
    private bool _dateEnabled = default(bool);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dateEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool dateEnabled
    {
      get { return _dateEnabled; }
      set { _dateEnabled = value; }
    }
    /// <summary>
    /// Null when tag 5 is absent, and a null reference is not written, so code that reads trigger
    /// must handle null.
    /// </summary>
    private GalriVo.Inverse.StoreTrigger _trigger = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"trigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.StoreTrigger trigger
    {
      get { return _trigger; }
      set { _trigger = value; }
    }
    /// <summary>
    /// Holds fields whose tags this contract does not know, so they are written back out when the
    /// entry is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
