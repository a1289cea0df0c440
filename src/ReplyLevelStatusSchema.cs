/*
 * Defines the protobuf-net payload of the level status reply: two lists of EventPlayedSchema
 * entries and a flag. Lists are filled by appending while decoding, and the flag is dropped from
 * the wire when it is false.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The levels the player has played: story levels, branch levels, and whether a new story
  /// level has just been played.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyLevelStatusSchema")]
  public class ReplyLevelStatusSchema : global::ProtoBuf.IExtensible
  {
    public ReplyLevelStatusSchema() {}
    
    /// <summary>
    /// Getter-only and readonly, so decoding adds entries to this existing list; when the server
    /// sends none, it stays empty, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema> _EventPlayed = new global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema>();
    [global::ProtoBuf.ProtoMember(1, Name=@"EventPlayed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema> EventPlayed
    {
      get { return _EventPlayed; }
    }
    /// <summary>
    /// Uses the same entry type as EventPlayed but its own field number 2, so the two lists never
    /// mix on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema> _BranchProgress = new global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema>();
    [global::ProtoBuf.ProtoMember(2, Name=@"BranchProgress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::GalriVo.Inverse.EventPlayedSchema> BranchProgress
    {
      get { return _BranchProgress; }
    }
    /// <summary>
    /// false is the default and is not written, so a reply without this field decodes as no new
    /// story level.
    /// </summary>
    private bool _NewStoryPlayed = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NewStoryPlayed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool NewStoryPlayed
    {
      get { return _NewStoryPlayed; }
      set { _NewStoryPlayed = value; }
    }
    /// <summary>
    /// Stores fields this schema does not declare, so they are kept when the message is written
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
