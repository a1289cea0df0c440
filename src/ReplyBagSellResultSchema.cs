/*
 * Reports the outcome of a sell as a single optional bool at tag 1.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagSellResultSchema")]
  public class ReplyBagSellResultSchema : global::ProtoBuf.IExtensible
  {
    public ReplyBagSellResultSchema() {}
    
    private bool _Success = default(bool);
    /// <summary>
    /// False is the default and is not written, so an empty payload decodes as Success = false.
    /// Only true reaches the wire, as tag byte 0x08 and value 0x01.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"Success", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
    public bool Success
    {
      get { return _Success; }
      set { _Success = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
} 

#pragma warning restore 1591, 0612, 3021
#endregion
