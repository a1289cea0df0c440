/*
 * Protobuf-net contract of three uint counters under tags 1 to 3; each is decoded from a varint
 * and stays 0 when its tag is absent.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The player's rank and points in the world challenge, and the points of all players
  /// together.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyWorldChallengePersonalRankSchema")]
  public class ReplyWorldChallengePersonalRankSchema : global::ProtoBuf.IExtensible
  {
    public ReplyWorldChallengePersonalRankSchema() {}
    
    /// <summary>
    /// 0 is the DefaultValue, so a rank of 0 is never written and reads back as the same 0.
    /// </summary>
    private uint _PlayerRank = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PlayerRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint PlayerRank
    {
      get { return _PlayerRank; }
      set { _PlayerRank = value; }
    }
    /// <summary>
    /// Unsigned, so the message cannot carry a negative point count; any value up to uint.MaxValue
    /// fits the varint.
    /// </summary>
    private uint _PlayerPoint = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PlayerPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint PlayerPoint
    {
      get { return _PlayerPoint; }
      set { _PlayerPoint = value; }
    }
    /// <summary>
    /// Decoded independently of the other two fields, since protobuf-net matches fields by tag and
    /// accepts them in any order on the wire.
    /// </summary>
    private uint _WorldPoint = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"WorldPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint WorldPoint
    {
      get { return _WorldPoint; }
      set { _WorldPoint = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
