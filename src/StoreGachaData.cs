/*
 * Describes one gacha entry as a protobuf-net message: id, name, price, two flags, an image
 * number, an optional date record and an optional trigger. Members equal to their defaults (0,
 * false, an empty name, null records) are not written and read back as those defaults. The two
 * flags are separate members from the date record itself, so nothing here keeps them consistent
 * with it.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// A gacha: its price (costType is an ItemCurrencyType), its image and, while dateEnabled,
  /// the date it ends.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreGachaData")]
  public class StoreGachaData : global::ProtoBuf.IExtensible
  {
    public StoreGachaData() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Starts as an empty string rather than null, so a read without field 2 leaves it empty; a
    /// null assigned later is skipped on write.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// The currency is stored as a plain int and is not checked against any enumeration here.
    /// </summary>
    private int _costType = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costType
    {
      get { return _costType; }
      set { _costType = value; }
    }
    private int _costValue = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"costValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costValue
    {
      get { return _costValue; }
      set { _costValue = value; }
    }
    private bool _enabled = default(bool);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }
    private int _image = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int image
    {
      get { return _image; }
      set { _image = value; }
    }
    /// <summary>
    /// dateEnabled false can coexist with a set date, and true can coexist with a null date. Each
    /// member is read and written on its own, so code that reads date needs a null check first.
    /// </summary>
    private bool _dateEnabled = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dateEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool dateEnabled
    {
      get { return _dateEnabled; }
      set { _dateEnabled = value; }
    }
    /// <summary>
    /// Uses the date record declared inside StoreTrigger; null when field 8 is absent.
    /// </summary>
    private GalriVo.Inverse.StoreTrigger.TriggerDate _date = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.StoreTrigger.TriggerDate date
    {
      get { return _date; }
      set { _date = value; }
    }
    private GalriVo.Inverse.StoreTrigger _trigger = null;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"trigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
