/*
 * Describes the store table as a protobuf-net message: one optional base record and five repeated
 * lists, each tied to a fixed field number that identifies it in encoded data. When the serializer
 * reads a message, it fills the lists through their getters. The extension object keeps any
 * encoded fields this class does not declare, so a later write can carry them along.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The store table (df.pb of content id 1, type 5): in-app purchases, crystal exchanges,
  /// gachas, heroes sold for soul and the banner events.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreContent")]
  public class StoreContent : global::ProtoBuf.IExtensible
  {
    public StoreContent() {}
    
    /// <summary>
    /// Stays null when the data has no field 1; with DefaultValue(null), the serializer skips
    /// writing it while it is null.
    /// </summary>
    private GalriVo.Inverse.BaseContent _baseContent = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.BaseContent baseContent
    {
      get { return _baseContent; }
      set { _baseContent = value; }
    }
    /// <summary>
    /// The lists have no setter and are created once with the object, so the serializer adds
    /// decoded entries to the existing list. Reading into an object that already holds entries
    /// appends rather than replaces: two reads of a message with three purchases leave six.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.StoreIAPData> _iapList = new global::System.Collections.Generic.List<GalriVo.Inverse.StoreIAPData>();
    /// <summary>
    /// Field numbers 2 to 6 identify the lists in encoded data. Changing one makes existing data
    /// land in a different list, or be kept only as unknown data in the extension object.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"iapList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.StoreIAPData> iapList
    {
      get { return _iapList; }
    }
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.StoreExchangeData> _exchangeList = new global::System.Collections.Generic.List<GalriVo.Inverse.StoreExchangeData>();
    [global::ProtoBuf.ProtoMember(3, Name=@"exchangeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.StoreExchangeData> exchangeList
    {
      get { return _exchangeList; }
    }
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.StoreGachaData> _gachaList = new global::System.Collections.Generic.List<GalriVo.Inverse.StoreGachaData>();
    [global::ProtoBuf.ProtoMember(4, Name=@"gachaList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.StoreGachaData> gachaList
    {
      get { return _gachaList; }
    }
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.StoreUnitData> _unitList = new global::System.Collections.Generic.List<GalriVo.Inverse.StoreUnitData>();
    [global::ProtoBuf.ProtoMember(5, Name=@"unitList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.StoreUnitData> unitList
    {
      get { return _unitList; }
    }
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.StoreEvent> _eventList = new global::System.Collections.Generic.List<GalriVo.Inverse.StoreEvent>();
    [global::ProtoBuf.ProtoMember(6, Name=@"eventList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.StoreEvent> eventList
    {
      get { return _eventList; }
    }
    /// <summary>
    /// Holds encoded fields whose numbers this class does not declare. GetExtensionObject with
    /// createIfMissing false leaves it null when there are none.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
