/*
 * Describes one content's file list as a protobuf-net message, found in PatchInfo.contents, with
 * each file as a nested PatchContentResource. Fields are matched on the wire by their ProtoMember
 * numbers, not by property names, so those numbers must stay fixed for old and new messages to
 * decode alike. A scalar left at its DefaultValue is not written, and an absent field reads back
 * as that default.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The server's file list of one content (id, type) at its version: every resource with its
  /// size and MD5, df.pb being the content table itself.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PatchContent")]
  public class PatchContent : global::ProtoBuf.IExtensible
  {
    public PatchContent() {}
    
    /// <summary>
    /// TwosComplement writes a plain varint: small positive ids take one or two bytes, while a
    /// negative id would take ten.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _type = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private int _version = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// With no setter and a readonly field, decoding appends each resource to this same list, so it
    /// is never null and stays empty when the message has no resources.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent.PatchContentResource> _resources = new global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent.PatchContentResource>();
    [global::ProtoBuf.ProtoMember(4, Name=@"resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent.PatchContentResource> resources
    {
      get { return _resources; }
    }
    /// <summary>
    /// Keeps fields whose numbers this class does not know, so a message from a newer schema keeps
    /// them when it is written out again; protobuf-net creates it only when asked with
    /// createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Each entry is decoded in the same way: fields by number, defaults left off the wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PatchContentResource")]
    public class PatchContentResource : global::ProtoBuf.IExtensible
    {
      public PatchContentResource() {}
      
      /// <summary>
      /// Starts as an empty string, so a resource sent without a name reads as empty, not null.
      /// </summary>
      private string _resourceName = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"resourceName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string resourceName
      {
        get { return _resourceName; }
        set { _resourceName = value; }
      }
      /// <summary>
      /// Signed int, so a size above 2147483647 bytes cannot be held here.
      /// </summary>
      private int _size = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int size
      {
        get { return _size; }
        set { _size = value; }
      }
      /// <summary>
      /// Decoding keeps the text exactly as the server sends it, with no check of its form or
      /// length.
      /// </summary>
      private string _md5 = "";
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"md5", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string md5
      {
        get { return _md5; }
        set { _md5 = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }
}
