namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a device change: the account's private id for this device and the device's
  /// private code.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyDevicePrivateCodeSchema")]
  public class ReplyDevicePrivateCodeSchema : global::ProtoBuf.IExtensible
  {
    public ReplyDevicePrivateCodeSchema() {}
    
    private string _PrivateID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PrivateID
    {
      get { return _PrivateID; }
      set { _PrivateID = value; }
    }
    /// <summary>
    /// Empty when the player id and change code did not match.
    /// </summary>
    private string _PrivateCode = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PrivateCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PrivateCode
    {
      get { return _PrivateCode; }
      set { _PrivateCode = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
