/*
 * A protobuf-net message pairing a level id (field 1) with whether the player has cleared it
 * (field 2); both fields are optional, and fields this class does not know are kept in the
 * extension object.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// A level id and whether the player has cleared it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EventPlayedSchema")]
  public class EventPlayedSchema : global::ProtoBuf.IExtensible
  {
    public EventPlayedSchema() {}
    
    /// <summary>
    /// Starts as the empty string, matching its DefaultValue, so an unset id reads as empty rather
    /// than null.
    /// </summary>
    private string _ID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private bool _IsClear = default(bool);
    /// <summary>
    /// With IsRequired false and a default of false, a level not cleared is left out when written
    /// and reads back as false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsClear", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool IsClear
    {
      get { return _IsClear; }
      set { _IsClear = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
