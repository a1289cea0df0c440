/*
 * Protobuf-net contract for the retry reply with two optional fields, a flag under tag 1 and a
 * nested enter-level reply under tag 2, each left at its default until deserialization fills it.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reply to a retry of an unfinished level. LevelInfo is set only when LevelExist is true.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyRetryEnterLevelSchema")]
  public class ReplyRetryEnterLevelSchema : global::ProtoBuf.IExtensible
  {
    public ReplyRetryEnterLevelSchema() {}
    
    private bool _LevelExist = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LevelExist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool LevelExist
    {
      get { return _LevelExist; }
      set { _LevelExist = value; }
    }
    /// <summary>
    /// Defaults to null, so a reply without tag 2 leaves it null; check it or LevelExist before
    /// reading its members.
    /// </summary>
    private ReplyEnterLevelSchema _LevelInfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"LevelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ReplyEnterLevelSchema LevelInfo
    {
      get { return _LevelInfo; }
      set { _LevelInfo = value; }
    }
    /// <summary>
    /// Holds fields with unknown tag numbers so protobuf-net can keep them across a round trip; it
    /// is created only when createIfMissing asks for it.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
