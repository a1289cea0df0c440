namespace GalriVo.Inverse
{
  /// <summary>
  /// The patch list the content server sends: the patch version it was asked for
  /// (ContentManager.PATCH_VERSION) and the file list (PatchContent) of every content. ContentManager fetches it, keeps a copy in the document folder, and downloads
  /// the files whose local copy does not match. PatchResource is one file to download.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PatchInfo")]
  public class PatchInfo : global::ProtoBuf.IExtensible
  {
    public PatchInfo() {}
    
    private string _version = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string version
    {
      get { return _version; }
      set { _version = value; }
    }
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent> _contents = new global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent>();
    [global::ProtoBuf.ProtoMember(2, Name=@"contents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.PatchContent> contents
    {
      get { return _contents; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// One file to download, with the size and MD5 it must have.
    /// </summary>
    public class PatchResource
    {
      public int contentID;
      public int contentType;
      public string resourceName;
      public int size;
      public string md5;
    }
  }
}
