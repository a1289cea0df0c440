#pragma warning disable 1591, 0612, 3021
#region Designer generated code


namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BagItemSchema")]
  public class BagItemSchema : global::ProtoBuf.IExtensible
  {
    public BagItemSchema() {}
    
    private ulong _GUID = default(ulong);
    /// <summary>
    /// Tag 1 is written as a varint. Because IsRequired is false and the default is 0, a GUID of 0
    /// is skipped on write and reads back as 0, so a zero GUID cannot be told apart from an absent
    /// one.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(ulong))]
    public ulong GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }

    private uint _ItemID = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint ItemID
    {
      get { return _ItemID; }
      set { _ItemID = value; }
    }

    private int _ItemType = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int ItemType
    {
      get { return _ItemType; }
      set { _ItemType = value; }
    }

    private int _Level = default(int);
    /// <summary>
    /// Level is a signed int sent as a TwosComplement varint, not zigzag. A negative value such as
    /// -1 is sign-extended and costs ten bytes on the wire, while 5 costs one.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }

    private uint _Experience = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Experience
    {
      get { return _Experience; }
      set { _Experience = value; }
    }

    private int _UnlockSkillNumber = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"UnlockSkillNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int UnlockSkillNumber
    {
      get { return _UnlockSkillNumber; }
      set { _UnlockSkillNumber = value; }
    }

    private bool _Locked = default(bool);
    /// <summary>
    /// Bool uses the default format, a varint 0 or 1. False equals the default and is left off the
    /// wire.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"Locked", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
    public bool Locked
    {
      get { return _Locked; }
      set { _Locked = value; }
    }

    private ulong _EquipmentGUID = default(ulong);
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"EquipmentGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(ulong))]
    public ulong EquipmentGUID
    {
      get { return _EquipmentGUID; }
      set { _EquipmentGUID = value; }
    }

    /// <summary>
    /// Nested message at tag 9. It stays null unless the incoming data carries field 9, so readers
    /// must null-check before using it.
    /// </summary>
    private global::GalriVo.Inverse.EquipmentDataSchema _EquipmentData = null;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"EquipmentData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValueAttribute(null)]
    public global::GalriVo.Inverse.EquipmentDataSchema EquipmentData
    {
      get { return _EquipmentData; }
      set { _EquipmentData = value; }
    }
    /// <summary>
    /// Holds fields with unknown tags met while reading. GetExtensionObject creates it lazily, and
    /// only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
