/*
 * Protobuf-net contract of the enter-level payload: a string level ID under tag 1 and a nested
 * helper message under tag 2.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Payload of an enter-level request: the level and the helper chosen, null without one.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestEnterLevelSchema")]
  public class RequestEnterLevelSchema : global::ProtoBuf.IExtensible
  {
    public RequestEnterLevelSchema() {}
    
    /// <summary>
    /// Starts as the empty string, which matches DefaultValue(""), so an unset ID is not written
    /// and decodes back to empty rather than null.
    /// </summary>
    private string _ID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Null means no helper; the nested message is written only when this field is set.
    /// </summary>
    private global::GalriVo.Inverse.FriendDataSchema _FriendData = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"FriendData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public global::GalriVo.Inverse.FriendDataSchema FriendData
    {
      get { return _FriendData; }
      set { _FriendData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
