/*
 * Declares protobuf-net message contracts. The request bodies carry 64-bit item ids, a store
 * purchase, a receipt check, account transfer data and a new name. The replies carry login state,
 * player details, stamina and a batch of id-tagged byte payloads. Every class follows one pattern:
 * private backing fields behind plain properties, a ProtoMember number that fixes each field's
 * place on the wire, and a DefaultValue that lets protobuf-net skip a field equal to it.
 * ReplyLoginSchema nests PlayerInfoSchema and ReplyPacketSchema nests a list of PacketDataSchema,
 * so those inner contracts travel inside their parents, and each class keeps unknown fields
 * through IExtensible.
 */
namespace GalriVo.Inverse{
  /// <summary>
  /// The ProtoContract Name, not the C# class name, is the message name protobuf-net uses in schema
  /// output. Field numbers, not names, decide the binary layout.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemLockSchema")]
  public class RequestItemLockSchema : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This public parameterless constructor lets protobuf-net create an instance before filling
    /// it. Field initializers run here, so fields absent from the input keep their initial values.
    /// </summary>
    public RequestItemLockSchema() {}
    
    private ulong _GUID;
    /// <summary>
    /// Field 1 is a plain varint with tag byte 0x08: a GUID of 300 is written as 08 AC 02, and a
    /// GUID of 0 equals the DefaultValue and is left out entirely.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private bool _Lock;
    /// <summary>
    /// Field 2 is a varint 0 or 1 with tag 0x10, so true goes out as 10 01. False equals the
    /// default and is omitted, so an instance with GUID 0 and Lock false serializes to zero bytes
    /// and reads back with Lock false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Lock", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool Lock
    {
      get { return _Lock; }
      set { _Lock = value; }
    }
    /// <summary>
    /// Holds input fields that match no ProtoMember in this class. protobuf-net keeps them here and
    /// writes them back on serialization, so a message passed through keeps fields this class does
    /// not declare.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The explicit interface implementation keeps this method off the public surface.
    /// Extensible.GetExtensionObject creates the store only when createIfMissing is true, so
    /// messages without unknown fields never allocate one.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries one target id plus a repeated list of further 64-bit ids.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemPowerUpSchema")]
  public class RequestItemPowerUpSchema : global::ProtoBuf.IExtensible
  {
    public RequestItemPowerUpSchema() {}
    
    private ulong _TargetItem;
    /// <summary>
    /// A TargetItem of 0 matches the default and is not written, so an unset target and id 0 look
    /// the same to a reader.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TargetItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong TargetItem
    {
      get { return _TargetItem; }
      set { _TargetItem = value; }
    }
    /// <summary>
    /// The list is readonly and getter-only, so protobuf-net fills it by adding rather than
    /// replacing. Deserializing into an instance that already holds ids appends to them, and
    /// duplicate ids are kept in the order received.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ulong> _UseItemList = new global::System.Collections.Generic.List<ulong>();
    /// <summary>
    /// Repeated field 2 is not packed, so each id gets its own tag: the list [5, 7] is written as
    /// 10 05 10 07, and an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"UseItemList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<ulong> UseItemList
    {
      get { return _UseItemList; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Same single-GUID shape as the lock request but a separate contract. For the same GUID, both
  /// write identical bytes, since each puts a varint in field 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemSkillUnlockSchema")]
  public class RequestItemSkillUnlockSchema : global::ProtoBuf.IExtensible
  {
    public RequestItemSkillUnlockSchema() {}
    
    private ulong _GUID;
    /// <summary>
    /// The attribute order differs from the lock request's GUID but has no effect; only the number
    /// 1 and the format matter.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Identifies its target by a string rather than a numeric id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestRetryLevelSchema")]
  public class RequestRetryLevelSchema : global::ProtoBuf.IExtensible
  {
    public RequestRetryLevelSchema() {}
    
    /// <summary>
    /// Starts as the empty string, matching DefaultValue(""), so an empty ID is not written and an
    /// absent ID reads back as empty rather than null.
    /// </summary>
    private string _ID = string.Empty;
    /// <summary>
    /// A string on field 1 is length-delimited with tag 0x0A: an ID of "a1" is written as 0A 02 61
    /// 31.
    /// </summary>
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a signed store position with an unsigned item id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestStoreBuySchema")]
  public class RequestStoreBuySchema : global::ProtoBuf.IExtensible
  {
    public RequestStoreBuySchema() {}
    
    private int _StoreIndex;
    /// <summary>
    /// This signed int is sent as TwosComplement rather than ZigZag. A StoreIndex of 2 costs one
    /// byte after the tag, but a negative value such as -1 is sign-extended to 64 bits and costs
    /// ten bytes.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"StoreIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int StoreIndex
    {
      get { return _StoreIndex; }
      set { _StoreIndex = value; }
    }
    private uint _ItemID;
    /// <summary>
    /// Unsigned id on field 2 with tag 0x10: values up to 127 take one byte, and 128 takes two (80
    /// 01).
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint ItemID
    {
      get { return _ItemID; }
      set { _ItemID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries a numeric platform code together with receipt text.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestReceiptVerifySchema")]
  public class RequestReceiptVerifySchema : global::ProtoBuf.IExtensible
  {
    public RequestReceiptVerifySchema() {}
    
    /// <summary>
    /// An int here, whereas RequestInheritAccountSchema carries Platform as a string, so the two
    /// fields share a name but not a type or encoding.
    /// </summary>
    private int _Platform;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Platform
    {
      get { return _Platform; }
      set { _Platform = value; }
    }
    private string _ReceiptData = string.Empty;
    /// <summary>
    /// Length-delimited text on field 2, written as UTF-8 with its byte count first. An empty value
    /// is omitted.
    /// </summary>
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ReceiptData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ReceiptData
    {
      get { return _ReceiptData; }
      set { _ReceiptData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Holds three independent strings with no numeric fields.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestInheritAccountSchema")]
  public class RequestInheritAccountSchema : global::ProtoBuf.IExtensible
  {
    public RequestInheritAccountSchema() {}
    
    /// <summary>
    /// Fields 1 to 3 are each dropped from the output when empty, so an instance with only
    /// InheritCode set writes just field 2.
    /// </summary>
    private string _PlayerID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string PlayerID
    {
      get { return _PlayerID; }
      set { _PlayerID = value; }
    }
    private string _InheritCode = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"InheritCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string InheritCode
    {
      get { return _InheritCode; }
      set { _InheritCode = value; }
    }
    private string _Platform = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Platform", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Platform
    {
      get { return _Platform; }
      set { _Platform = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries a single string and nothing else.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestChangeNameSchema")]
  public class RequestChangeNameSchema : global::ProtoBuf.IExtensible
  {
    public RequestChangeNameSchema() {}
    
    private string _NewName = string.Empty;
    /// <summary>
    /// A name of "Abc" is written as 0A 03 41 62 63: the tag for length-delimited field 1, the byte
    /// length, then the UTF-8 bytes. The length counts bytes, not characters.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"NewName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string NewName
    {
      get { return _NewName; }
      set { _NewName = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Names one item by its 64-bit id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestUnequipSchema")]
  public class RequestUnequipSchema : global::ProtoBuf.IExtensible
  {
    public RequestUnequipSchema() {}
    
    private ulong _ItemGUID;
    /// <summary>
    /// Field 1 is a varint. 0 equals the default and is omitted, so an unset ItemGUID and a GUID of
    /// 0 look the same on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ItemGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong ItemGUID
    {
      get { return _ItemGUID; }
      set { _ItemGUID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply envelope holding two identity strings, a list of nested PacketDataSchema messages and a
  /// time string, each on its own field number.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyPacketSchema")]
  public class ReplyPacketSchema : global::ProtoBuf.IExtensible
  {
    public ReplyPacketSchema() {}
    
    private string _PrivateID = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PrivateID
    {
      get { return _PrivateID; }
      set { _PrivateID = value; }
    }
    private string _PlayerID = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PlayerID
    {
      get { return _PlayerID; }
      set { _PlayerID = value; }
    }
    /// <summary>
    /// Each PacketDataSchema is written as a separate length-delimited field 3 entry in list order.
    /// The readonly list is filled by appending, so entries keep their input order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PacketDataSchema> _ServerPackets = new global::System.Collections.Generic.List<PacketDataSchema>();
    [global::ProtoBuf.ProtoMember(3, Name=@"ServerPackets", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PacketDataSchema> ServerPackets
    {
      get { return _ServerPackets; }
    }
  
    /// <summary>
    /// The time is kept as text, and nothing in this class parses it, so its format is whatever the
    /// sender wrote.
    /// </summary>
    private string _ServerTime = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ServerTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ServerTime
    {
      get { return _ServerTime; }
      set { _ServerTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a numeric PacketID with raw bytes; nothing in this file maps an id to a type or reads
  /// inside PacketData.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PacketDataSchema")]
  public class PacketDataSchema : global::ProtoBuf.IExtensible
  {
    public PacketDataSchema() {}
    
    private uint _PacketID;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PacketID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint PacketID
    {
      get { return _PacketID; }
      set { _PacketID = value; }
    }
    /// <summary>
    /// Starts null and matches DefaultValue(null), so a null array is left out and an absent field
    /// reads back as null; callers must check before using Length. An empty array is not null, so
    /// it is written as its tag followed by length 0.
    /// </summary>
    private byte[] _PacketData;
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PacketData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] PacketData
    {
      get { return _PacketData; }
      set { _PacketData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A login reply whose player details arrive as a nested message.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyLoginSchema")]
  public class ReplyLoginSchema : global::ProtoBuf.IExtensible
  {
    public ReplyLoginSchema() {}
    
    /// <summary>
    /// False is the default and is omitted, so a reply with no fields reads back as Success false,
    /// SessionID 0 and PlayerInfo null.
    /// </summary>
    private bool _Success;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Success", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool Success
    {
      get { return _Success; }
      set { _Success = value; }
    }
    private int _SessionID;
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"SessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int SessionID
    {
      get { return _SessionID; }
      set { _SessionID = value; }
    }
    /// <summary>
    /// A nested message on field 3, written length-delimited. It stays null unless the input
    /// carries field 3, and nothing here ties it to Success, so readers must check it.
    /// </summary>
    private PlayerInfoSchema _PlayerInfo;
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PlayerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public PlayerInfoSchema PlayerInfo
    {
      get { return _PlayerInfo; }
      set { _PlayerInfo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Player state in eleven fields. Strings default to empty and numbers to zero, and any field
  /// equal to its default is not sent, so a Stamina of 0 and a missing Stamina read back alike.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerInfoSchema")]
  public class PlayerInfoSchema : global::ProtoBuf.IExtensible
  {
    public PlayerInfoSchema() {}
    
    private string _PrivateID = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PrivateID
    {
      get { return _PrivateID; }
      set { _PrivateID = value; }
    }
    private string _PlayerID = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PlayerID
    {
      get { return _PlayerID; }
      set { _PlayerID = value; }
    }
    private string _Name = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
    private string _PlayerNote = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"PlayerNote", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string PlayerNote
    {
      get { return _PlayerNote; }
      set { _PlayerNote = value; }
    }
    /// <summary>
    /// Experience is unsigned while Level and the other counters are signed ints, so only
    /// Experience cannot hold a negative value. All of them use TwosComplement varints.
    /// </summary>
    private uint _Experience;
    [global::System.ComponentModel.DefaultValue(default(uint))]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Experience
    {
      get { return _Experience; }
      set { _Experience = value; }
    }
    private int _Level;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private int _MaxStamina;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"MaxStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int MaxStamina
    {
      get { return _MaxStamina; }
      set { _MaxStamina = value; }
    }
    private int _Stamina;
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Stamina
    {
      get { return _Stamina; }
      set { _Stamina = value; }
    }
    /// <summary>
    /// The recovery time travels as a string, not a timestamp, and no parsing happens in this
    /// class.
    /// </summary>
    private string _StaminaRecoverTime = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"StaminaRecoverTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string StaminaRecoverTime
    {
      get { return _StaminaRecoverTime; }
      set { _StaminaRecoverTime = value; }
    }
    private int _Cost;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int Cost
    {
      get { return _Cost; }
      set { _Cost = value; }
    }
    /// <summary>
    /// Field numbers 1 to 15 all take a one-byte tag, so field 11 still costs one byte (0x58).
    /// </summary>
    private int _LevelProgress;
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"LevelProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int LevelProgress
    {
      get { return _LevelProgress; }
      set { _LevelProgress = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A separate reply with a stamina value and a start time string. Its field numbers 1 and 2 are
  /// independent of PlayerInfoSchema's fields 8 and 9, which have similar names.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUpdateStaminaSchema")]
  public class ReplyUpdateStaminaSchema : global::ProtoBuf.IExtensible
  {
    public ReplyUpdateStaminaSchema() {}
    
    private int _Stamina;
    [global::System.ComponentModel.DefaultValue(default(int))]
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Stamina
    {
      get { return _Stamina; }
      set { _Stamina = value; }
    }
    /// <summary>
    /// The empty string is the default and is omitted, so an absent start time reads back as empty,
    /// not null.
    /// </summary>
    private string _StaminaRecoverStartTime = string.Empty;
    [global::System.ComponentModel.DefaultValue("")]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"StaminaRecoverStartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string StaminaRecoverStartTime
    {
      get { return _StaminaRecoverStartTime; }
      set { _StaminaRecoverStartTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
