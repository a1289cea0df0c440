/*
 * Holds the values reported for a level reward: a string ID and three unsigned counters at tags 2
 * to 4. All are optional and omitted when empty or zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyLevelRewardSchema")]
  public class ReplyLevelRewardSchema : global::ProtoBuf.IExtensible
  {
    public ReplyLevelRewardSchema() {}
    
    private string _ID = string.Empty;
    /// <summary>
    /// The ID starts as string.Empty, matching DefaultValue(""). A reader that never sees tag 1
    /// therefore gets an empty string rather than null.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValueAttribute("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private uint _Experience = default(uint);
    /// <summary>
    /// Counters are uint varints: 127 fits in one byte, 128 needs two, and the largest uint needs
    /// five.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Experience
    {
      get { return _Experience; }
      set { _Experience = value; }
    }

    private uint _FriendReward = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"FriendReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint FriendReward
    {
      get { return _FriendReward; }
      set { _FriendReward = value; }
    }

    private uint _WorldChallengePoint = default(uint);
    /// <summary>
    /// Tag 4. A total of zero is not serialized and reads back as zero.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"WorldChallengePoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint WorldChallengePoint
    {
      get { return _WorldChallengePoint; }
      set { _WorldChallengePoint = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
