/*
 * Defines the protobuf-net payload of the helper reward reply as three unsigned counts under field
 * numbers 1 to 3. A count left at 0 is dropped from the wire, so a reply with nothing earned
 * decodes to all zeros and does not fail.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Gold earned while the player's leader helped others, and how many friends and other
  /// players it helped.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyFriendRewardSchema")]
  public class ReplyFriendRewardSchema : global::ProtoBuf.IExtensible
  {
    public ReplyFriendRewardSchema() {}
    
    private uint _Gold = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }
    /// <summary>
    /// Kept apart from NonFriendCount; together they give the total number of players helped, for
    /// example 2 friends and 3 others make 5.
    /// </summary>
    private uint _FriendCount = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"FriendCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint FriendCount
    {
      get { return _FriendCount; }
      set { _FriendCount = value; }
    }
    private uint _NonFriendCount = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"NonFriendCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint NonFriendCount
    {
      get { return _NonFriendCount; }
      set { _NonFriendCount = value; }
    }
    /// <summary>
    /// Unknown fields are kept here and written out again with the message.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
