namespace GalriVo.Inverse
{
  /// <summary>
  /// Payload of the REPLY_ERROR packet: the request failed with this error id. An empty
  /// message makes the client use its own text for the id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyErrorSchema")]
  public class ReplyErrorSchema : global::ProtoBuf.IExtensible
  {
    public ReplyErrorSchema() {}
    
    private int _ErrorID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ErrorID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ErrorID
    {
      get { return _ErrorID; }
      set { _ErrorID = value; }
    }
    private string _Message = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Message
    {
      get { return _Message; }
      set { _Message = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
