/*
 * Describes one in-app purchase entry as a protobuf-net message, with a nested ProductID message
 * holding one product id string per store. The entry's own members cover display text, an image
 * number, the amount, the sale value and an optional trigger; only onsale has a non-zero default.
 * The nested ProductID carries its own extension object, so unknown fields inside it are kept
 * apart from those of the entry.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// An in-app purchase: its product ids per store, the crystal amount and the sale amount
  /// (onsale -1 when there is no sale).
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreIAPData")]
  public class StoreIAPData : global::ProtoBuf.IExtensible
  {
    public StoreIAPData() {}
    
    /// <summary>
    /// Null when field 1 is absent, so reading ios or google through it needs a null check first.
    /// </summary>
    private GalriVo.Inverse.StoreIAPData.ProductID _productID = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.StoreIAPData.ProductID productID
    {
      get { return _productID; }
      set { _productID = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _desc = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string desc
    {
      get { return _desc; }
      set { _desc = value; }
    }
    private int _image = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int image
    {
      get { return _image; }
      set { _image = value; }
    }
    private int _amount = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    /// <summary>
    /// The initializer and DefaultValue are both -1, so a missing field reads back as -1 and an
    /// entry holding -1 is not written. An explicit 0 is written, which keeps 0 distinct from no
    /// sale. The two values must stay equal: with DefaultValue 0 and this initializer, a 0 would be
    /// skipped on write and read back as -1.
    /// </summary>
    private int _onsale = -1;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"onsale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(-1)]
    public int onsale
    {
      get { return _onsale; }
      set { _onsale = value; }
    }
    private GalriVo.Inverse.StoreTrigger _trigger = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"trigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.StoreTrigger trigger
    {
      get { return _trigger; }
      set { _trigger = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProductID")]
    public class ProductID : global::ProtoBuf.IExtensible
    {
      public ProductID() {}
      
      /// <summary>
      /// Both ids default to an empty string, so an entry missing one store's id reads back with an
      /// empty id rather than null.
      /// </summary>
      private string _ios = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ios", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string ios
      {
        get { return _ios; }
        set { _ios = value; }
      }
      private string _google = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"google", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string google
      {
        get { return _google; }
        set { _google = value; }
      }
      /// <summary>
      /// Separate from the entry's extension object above; unknown fields found inside field 1 are
      /// kept here.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }
}
