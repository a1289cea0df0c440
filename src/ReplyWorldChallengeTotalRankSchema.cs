/*
 * Protobuf-net contract holding a single repeated field of nested rank entries under tag 1.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The world challenge ranking, best first.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyWorldChallengeTotalRankSchema")]
  public class ReplyWorldChallengeTotalRankSchema : global::ProtoBuf.IExtensible
  {
    public ReplyWorldChallengeTotalRankSchema() {}
    
    /// <summary>
    /// Readonly and created with the object, so RankList is never null; protobuf-net appends
    /// decoded entries to this list in wire order, and an empty reply leaves it empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::GalriVo.Inverse.WorldChallengeRankSchema> _RankList = new global::System.Collections.Generic.List<global::GalriVo.Inverse.WorldChallengeRankSchema>();
    [global::ProtoBuf.ProtoMember(1, Name=@"RankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::GalriVo.Inverse.WorldChallengeRankSchema> RankList
    {
      get { return _RankList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
