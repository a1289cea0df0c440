/*
 * Protobuf-net message for one world challenge ranking entry: rank, points, name, and the leader's
 * level and item id. The numbers in the ProtoMember attributes are the wire tags, and reading
 * matches on them, so changing one breaks data already encoded. All members are optional, and one
 * still equal to its DefaultValue is left out when writing.
 */
namespace GalriVo.Inverse
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WorldChallengeRankSchema")]
  public class WorldChallengeRankSchema : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Protobuf-net uses this parameterless constructor to create the instance before it fills the
    /// members.
    /// </summary>
    public WorldChallengeRankSchema() {}
    
    private uint _Rank = default(uint);
    /// <summary>
    /// With TwosComplement, the uint is written as a varint, so small ranks and points take fewer
    /// bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Rank
    {
      get { return _Rank; }
      set { _Rank = value; }
    }
    private uint _Point = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Point
    {
      get { return _Point; }
      set { _Point = value; }
    }
    /// <summary>
    /// Starts as empty rather than null to match DefaultValue(""), so an unset name is skipped on
    /// write and reads back empty.
    /// </summary>
    private string _Name = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    private uint _LeaderLevel = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"LeaderLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint LeaderLevel
    {
      get { return _LeaderLevel; }
      set { _LeaderLevel = value; }
    }
    private uint _LeaderItemID = default(uint);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LeaderItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint LeaderItemID
    {
      get { return _LeaderItemID; }
      set { _LeaderItemID = value; }
    }
    /// <summary>
    /// Holds fields from the stream that have no member here, so they survive a read and write. It
    /// is created only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
