/*
 * Declares protobuf-net message contracts for friend, equipment, monster drop and team data, plus
 * request messages that carry a uint Tag, a player ID or lists of IDs or strings. Each class is a
 * mutable data holder whose numbered ProtoMember attributes decide the wire layout; the property
 * names and the Name strings do not. Some classes nest others: FriendDataSchema holds an
 * EquipmentDataSchema, MonsterDropMapSchema holds DifficultyDropMapSchema items, and
 * TeamCollectionSchema holds TeamSchema items. Every class keeps an extension object so that
 * fields it does not know survive a read and write round trip.
 */
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// The field numbers in this contract identify data on the wire, so changing or reusing a number
  /// makes previously written messages decode into the wrong property, while renaming a property is
  /// harmless.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendDataSchema")]
  public class FriendDataSchema : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates instances through this parameterless constructor when deserializing,
    /// after which the field initializers have already supplied the defaults.
    /// </summary>
    public FriendDataSchema() {}
    
    /// <summary>
    /// The initializer and the DefaultValue("") attribute must agree: because the field is
    /// optional, protobuf-net skips writing a value equal to the declared default, and a reader
    /// that never sees the field keeps string.Empty rather than null.
    /// </summary>
    private string _FriendPlayerID = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"FriendPlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string FriendPlayerID
    {
      get { return _FriendPlayerID; }
      set { _FriendPlayerID = value; }
    }
    private uint _EquipmentID = default(uint);
    /// <summary>
    /// TwosComplement on a uint writes a plain varint with seven bits per byte; for example 300
    /// becomes the two bytes 0xAC 0x02, and zero is not written at all because it equals the
    /// default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EquipmentID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint EquipmentID
    {
      get { return _EquipmentID; }
      set { _EquipmentID = value; }
    }
    private int _EquipmentLevel = default(int);
    /// <summary>
    /// For a signed int, TwosComplement is not ZigZag, so any negative value such as -1 is written
    /// as a full ten-byte varint; positive levels stay small.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EquipmentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int EquipmentLevel
    {
      get { return _EquipmentLevel; }
      set { _EquipmentLevel = value; }
    }
    /// <summary>
    /// Nested messages default to null and are omitted when null, so after deserializing a message
    /// without field 4 this property stays null and callers must check it before use.
    /// </summary>
    private EquipmentDataSchema _EquipmentData = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EquipmentData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public EquipmentDataSchema EquipmentData
    {
      get { return _EquipmentData; }
      set { _EquipmentData = value; }
    }
    /// <summary>
    /// Holds the unknown fields that protobuf-net met while reading, and it is created only when
    /// GetExtensionObject is asked with createIfMissing true, so messages from a newer schema keep
    /// their extra data when written back.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MonsterDropMapSchema")]
  public class MonsterDropMapSchema : global::ProtoBuf.IExtensible
  {
    public MonsterDropMapSchema() {}
    
    private uint _Index = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Index
    {
      get { return _Index; }
      set { _Index = value; }
    }
    private uint _ItemID = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint ItemID
    {
      get { return _ItemID; }
      set { _ItemID = value; }
    }
    /// <summary>
    /// The list is read-only with no setter, so protobuf-net fills the existing instance;
    /// deserializing into an object that already has items appends to them instead of replacing
    /// them. Items are not packed, so each entry goes out as its own length-prefixed field 3, and
    /// an empty list writes nothing.
    /// </summary>
    private readonly List<DifficultyDropMapSchema> _DifficultyDropMap = new List<DifficultyDropMapSchema>();
    [global::ProtoBuf.ProtoMember(3, Name=@"DifficultyDropMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<DifficultyDropMapSchema> DifficultyDropMap
    {
      get { return _DifficultyDropMap; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DifficultyDropMapSchema")]
  public class DifficultyDropMapSchema : global::ProtoBuf.IExtensible
  {
    public DifficultyDropMapSchema() {}
    
    /// <summary>
    /// These two optional uints use field numbers 1 and 2, which are separate from the parent's
    /// numbers; each message has its own numbering.
    /// </summary>
    private uint _ItemID = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint ItemID
    {
      get { return _ItemID; }
      set { _ItemID = value; }
    }
    private uint _Level = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamCollectionSchema")]
  public class TeamCollectionSchema : global::ProtoBuf.IExtensible
  {
    public TeamCollectionSchema() {}
    
    /// <summary>
    /// Both counters are independent optional fields, and nothing in this class keeps them
    /// consistent with the number of entries in TeamList.
    /// </summary>
    private int _MainTeam = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MainTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int MainTeam
    {
      get { return _MainTeam; }
      set { _MainTeam = value; }
    }
    private int _TeamNumber = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"TeamNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int TeamNumber
    {
      get { return _TeamNumber; }
      set { _TeamNumber = value; }
    }
    /// <summary>
    /// Like the other repeated members, this list is created once and only exposed by a getter, so
    /// callers clear or add to it rather than assign a new list.
    /// </summary>
    private readonly List<TeamSchema> _TeamList = new List<TeamSchema>();
    [global::ProtoBuf.ProtoMember(3, Name=@"TeamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<TeamSchema> TeamList
    {
      get { return _TeamList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamMemberSchema")]
  public class TeamMemberSchema : global::ProtoBuf.IExtensible
  {
    public TeamMemberSchema() {}
    
    /// <summary>
    /// A ulong varint takes between one and ten bytes depending on magnitude, so large identifiers
    /// cost the full ten bytes while zero is skipped as the default.
    /// </summary>
    private ulong _GUID = default(ulong);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(ulong))]
    public ulong GUID
    {
      get { return _GUID; }
      set { _GUID = value; }
    }
    private int _UsedAbilityIndex = default(int);
    /// <summary>
    /// Negative values, if used, hit the same ten-byte encoding as any signed TwosComplement field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"UsedAbilityIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int UsedAbilityIndex
    {
      get { return _UsedAbilityIndex; }
      set { _UsedAbilityIndex = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestFriendDataListSchema")]
  public class RequestFriendDataListSchema : global::ProtoBuf.IExtensible
  {
    public RequestFriendDataListSchema() {}
    
    /// <summary>
    /// Field 1 is the only member of this request, so a Tag of zero produces an empty message body.
    /// </summary>
    private uint _Tag = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Tag
    {
      get { return _Tag; }
      set { _Tag = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestFriendByPlayerIDSchema")]
  public class RequestFriendByPlayerIDSchema : global::ProtoBuf.IExtensible
  {
    public RequestFriendByPlayerIDSchema() {}
    
    private uint _Tag = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Tag
    {
      get { return _Tag; }
      set { _Tag = value; }
    }
    /// <summary>
    /// PlayerID follows the same empty-string default rule as FriendPlayerID, so an unset ID and an
    /// empty ID cannot be told apart on the wire.
    /// </summary>
    private string _PlayerID = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string PlayerID
    {
      get { return _PlayerID; }
      set { _PlayerID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestRejectPlayerListSchema")]
  public class RequestRejectPlayerListSchema : global::ProtoBuf.IExtensible
  {
    public RequestRejectPlayerListSchema() {}
    
    /// <summary>
    /// Each string is written as its own length-delimited field 1 entry, in list order, and entries
    /// are read back in the same order.
    /// </summary>
    private readonly List<string> _PlayerIDList = new List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"PlayerIDList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> PlayerIDList
    {
      get { return _PlayerIDList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestFriendStrangerListSchema")]
  public class RequestFriendStrangerListSchema : global::ProtoBuf.IExtensible
  {
    public RequestFriendStrangerListSchema() {}
    
    /// <summary>
    /// Not marked as packed, so each uint is written with its own key; for example the list 1, 2, 3
    /// takes six bytes, a one-byte key 0x08 followed by a one-byte value for each item.
    /// </summary>
    private readonly List<uint> _ItemIDList = new List<uint>();
    [global::ProtoBuf.ProtoMember(1, Name=@"ItemIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> ItemIDList
    {
      get { return _ItemIDList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
