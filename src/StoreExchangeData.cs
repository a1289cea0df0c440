/*
 * Describes one crystal exchange entry as a protobuf-net message of five ints and an optional
 * trigger record. The int members use TwosComplement, a plain varint, and each has a zero default.
 * A zero value is therefore not written, and a missing field reads back as zero.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// A crystal exchange: cost crystals buy amount soul (exchangeType 1) or gold (exchangeType 2).
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreExchangeData")]
  public class StoreExchangeData : global::ProtoBuf.IExtensible
  {
    public StoreExchangeData() {}
    
    /// <summary>
    /// An id of 0 cannot be told apart from a missing id, since both read back as zero.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Only the number is stored. Nothing here checks that it is one of the exchange types, so any
    /// other value reads back unchanged.
    /// </summary>
    private int _exchangeType = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"exchangeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int exchangeType
    {
      get { return _exchangeType; }
      set { _exchangeType = value; }
    }
    private int _amount = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    /// <summary>
    /// A negative cost is still written, as a ten-byte varint under TwosComplement; for example, -1
    /// takes ten bytes on the wire.
    /// </summary>
    private int _cost = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    private int _image = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int image
    {
      get { return _image; }
      set { _image = value; }
    }
    /// <summary>
    /// Null means field 6 is absent, and a null trigger is not written.
    /// </summary>
    private GalriVo.Inverse.StoreTrigger _trigger = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"trigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.StoreTrigger trigger
    {
      get { return _trigger; }
      set { _trigger = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
