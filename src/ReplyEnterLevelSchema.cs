/*
 * Carries the data returned on entering a level: a string ID, unsigned Experience and Gold, a
 * repeated WaveInfoSchema list at tag 4, and two floats at tags 5 and 6. Scalars equal to their
 * defaults are left off the wire.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyEnterLevelSchema")]
  public class ReplyEnterLevelSchema : global::ProtoBuf.IExtensible
  {
    public ReplyEnterLevelSchema() {}
    
    private string _ID = string.Empty;
    /// <summary>
    /// ProtoMember is the short form of ProtoMemberAttribute and behaves the same. The string is
    /// length-delimited, and an empty ID is skipped and reads back as the empty initial value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValueAttribute("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    private uint _Experience = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Experience
    {
      get { return _Experience; }
      set { _Experience = value; }
    }

    private uint _Gold = default(uint);
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }

    /// <summary>
    /// The wave list is readonly and never null. Decoding appends each WaveInfoSchema in arrival
    /// order.
    /// </summary>
    private readonly List<global::GalriVo.Inverse.WaveInfoSchema> _WaveList = new List<global::GalriVo.Inverse.WaveInfoSchema>();
    [global::ProtoBuf.ProtoMember(4, Name=@"WaveList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::GalriVo.Inverse.WaveInfoSchema> WaveList
    {
      get { return _WaveList; }
    }

    private float _Difficulty = default(float);
    /// <summary>
    /// FixedSize stores the float as four little-endian bytes. A value of 0.0 is skipped, so a
    /// difficulty of exactly zero cannot be told from an absent field.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"Difficulty", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValueAttribute(default(float))]
    public float Difficulty
    {
      get { return _Difficulty; }
      set { _Difficulty = value; }
    }

    private float _BonusRate = default(float);
    /// <summary>
    /// Uses the same fixed 32-bit encoding as Difficulty. A BonusRate of 1.5 costs five bytes: one
    /// tag byte plus four data bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"BonusRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValueAttribute(default(float))]
    public float BonusRate
    {
      get { return _BonusRate; }
      set { _BonusRate = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
