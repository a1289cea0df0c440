/*
 * Wraps a single signed SessionID at tag 1, sent as a TwosComplement varint.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySessionIDSchema")]
  public class ReplySessionIDSchema : global::ProtoBuf.IExtensible
  {
    public ReplySessionIDSchema() {}
    
    private int _SessionID = default(int);
    /// <summary>
    /// A SessionID of 0 is the default and is omitted, so a zero ID and a missing one decode the
    /// same. Negative IDs take ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"SessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int SessionID
    {
      get { return _SessionID; }
      set { _SessionID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
