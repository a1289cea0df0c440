/*
 * Carries four signed values for a player level-up, Level, Stamina, TeamCost and FriendSlot, at
 * tags 1 to 4. All are TwosComplement varints omitted when zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyPlayerLevelUpSchema")]
  public class ReplyPlayerLevelUpSchema : global::ProtoBuf.IExtensible
  {
    public ReplyPlayerLevelUpSchema() {}
    
    /// <summary>
    /// Every field defaults to 0 and is optional, so an empty message decodes to all zeros. A field
    /// set to 0 cannot be told from one that was not sent.
    /// </summary>
    private int _Level = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private int _Stamina = default(int);
    /// <summary>
    /// As an int without zigzag, a negative Stamina such as -3 is sign-extended to 64 bits and
    /// takes ten bytes, whereas 100 takes one.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int Stamina
    {
      get { return _Stamina; }
      set { _Stamina = value; }
    }

    private int _TeamCost = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"TeamCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int TeamCost
    {
      get { return _TeamCost; }
      set { _TeamCost = value; }
    }

    private int _FriendSlot = default(int);
    /// <summary>
    /// FriendSlot at tag 4 is written as tag byte 0x20 followed by the varint value.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"FriendSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int FriendSlot
    {
      get { return _FriendSlot; }
      set { _FriendSlot = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
