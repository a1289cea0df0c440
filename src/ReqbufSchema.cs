/*
 * Defines request messages that protobuf-net writes to and reads from protocol buffer bytes, one
 * class for each kind of request. Every class follows the same pattern. Private backing fields
 * hold the values, and public properties carry ProtoMember attributes that give each value its
 * field number and wire format. An explicit IExtensible implementation keeps a store for fields
 * the contract does not declare. The classes share no state and need no call order: a caller sets
 * properties and passes the object to the serializer, or reads the properties after
 * deserialization.
 */
namespace GalriVo.Inverse {
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestMailSpecifySchema")]
  public class RequestMailSpecifySchema : global::ProtoBuf.IExtensible
  {
    private uint _Tag;
    private uint _Index;
    /// <summary>
    /// Created on first use by Extensible.GetExtensionObject; it keeps fields whose numbers this
    /// contract does not map, so reading a message and writing it again keeps them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestMailSpecifySchema() {}
    /// <summary>
    /// With createIfMissing false, the serializer can check for stored unknown fields without
    /// allocating; with true, the store is created on first use and assigned back through the ref
    /// argument.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Field 1 is a varint, because TwosComplement on an unsigned type is the plain encoding. Tag =
    /// 300 is written as key byte 0x08 (field 1 shifted left by 3, wire type 0) followed by 0xAC
    /// 0x02. Because the DefaultValue is 0, a Tag of 0 is left out of the output and reads back as
    /// 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Tag
    {
      get { return _Tag; }
      set { _Tag = value; }
    }
    /// <summary>
    /// Field 2 follows the same varint rule, with key byte 0x10; an Index of 0 is likewise omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Index
    {
      get { return _Index; }
      set { _Index = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestGachaSchema")]
  public class RequestGachaSchema : global::ProtoBuf.IExtensible
  {
    private uint _GachaID;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestGachaSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Same single-varint layout as Tag, so a GachaID of 0 cannot be told apart from an unset one
    /// on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GachaID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint GachaID
    {
      get { return _GachaID; }
      set { _GachaID = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestLevelContinueSchema")]
  public class RequestLevelContinueSchema : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts as string.Empty, so a message without field 1 reads back an empty id rather than
    /// null.
    /// </summary>
    private string _LevelID = string.Empty;
    private uint _Count;
    /// <summary>
    /// Readonly behind a getter-only property, so the deserializer appends decoded values to this
    /// same list instead of replacing it. Reading a second message into the same object adds to the
    /// entries already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<uint> _KilledMonsterList = new global::System.Collections.Generic.List<uint>();
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestLevelContinueSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Written as length-prefixed UTF-8 under wire type 2; because it matches the empty
    /// DefaultValue, an empty LevelID is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LevelID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string LevelID
    {
      get { return _LevelID; }
      set { _LevelID = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Count
    {
      get { return _Count; }
      set { _Count = value; }
    }
    /// <summary>
    /// No IsPacked is set, so each entry is written with its own field-3 key: [5, 7] becomes 0x18
    /// 0x05 0x18 0x07. An empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"KilledMonsterList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> KilledMonsterList
    {
      get { return _KilledMonsterList; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestAdRewardSchema")]
  public class RequestAdRewardSchema : global::ProtoBuf.IExtensible
  {
    private uint _AdID;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestAdRewardSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Varint under field 1; an AdID of 0 is omitted and reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"AdID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint AdID
    {
      get { return _AdID; }
      set { _AdID = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestCrystalExchangeSchema")]
  public class RequestCrystalExchangeSchema : global::ProtoBuf.IExtensible
  {
    private uint _ExchangeID;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestCrystalExchangeSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Same rule as the other uint ids: 0 is left out, so it reads the same as an absent field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ExchangeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ExchangeID
    {
      get { return _ExchangeID; }
      set { _ExchangeID = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestWorldChallengeLevelSchema")]
  public class RequestWorldChallengeLevelSchema : global::ProtoBuf.IExtensible
  {
    private string _ID = string.Empty;
    private bool _UpdateLevel;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestWorldChallengeLevelSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// A bool is written as a varint 0 or 1 under field 2. False is the default and is omitted, so
    /// an absent field and false read the same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"UpdateLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool UpdateLevel
    {
      get { return _UpdateLevel; }
      set { _UpdateLevel = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestWorldChallengeRankSchema")]
  public class RequestWorldChallengeRankSchema : global::ProtoBuf.IExtensible
  {
    private string _ID = string.Empty;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestWorldChallengeRankSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Same string handling as LevelID: empty is omitted and reads back as empty.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestClaimPromotionSchema")]
  public class RequestClaimPromotionSchema : global::ProtoBuf.IExtensible
  {
    private string _code = string.Empty;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestClaimPromotionSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// Only field number 1 reaches the binary wire, so the lower-case name can change without
    /// affecting bytes, while changing the number would.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string code
    {
      get { return _code; }
      set { _code = value; }
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestEquipSchema")]
  public class RequestEquipSchema : global::ProtoBuf.IExtensible
  {
    private ulong _CharacterGUID;
    private ulong _EquipmentGUID;
    private global::ProtoBuf.IExtension extensionObject;
    
    public RequestEquipSchema() {}
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    /// <summary>
    /// A ulong varint takes 7 bits per byte: values below 128 use one byte, and a value of 2^63 or
    /// more needs ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CharacterGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong CharacterGUID
    {
      get { return _CharacterGUID; }
      set { _CharacterGUID = value; }
    }
    /// <summary>
    /// Key byte 0x10 for field 2; an EquipmentGUID of 0 is omitted and cannot be told apart from an
    /// absent field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EquipmentGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong EquipmentGUID
    {
      get { return _EquipmentGUID; }
      set { _EquipmentGUID = value; }
    }
  }
}
