/*
 * A protobuf-net contract for one mail record. Each property maps to a fixed field number from 1
 * to 12, and the attributes set how each number is written on the wire. Scalars and strings start
 * at the value named in their DefaultValue attribute, while ItemList collects the repeated
 * BagItemSchema entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// One mail: its text ids and default texts, the currencies and items it gives, and whether it was read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailContentSchema")]
  public class MailContentSchema : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the object through this parameterless constructor and then sets each
    /// member it reads from the stream.
    /// </summary>
    public MailContentSchema() {}
    
    private uint _Index = default(uint);
    /// <summary>
    /// TwosComplement writes Index as a plain varint. Because the value equals its DefaultValue of
    /// 0, protobuf-net omits the field on write, and a reader that gets no field 1 keeps 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Index
    {
      get { return _Index; }
      set { _Index = value; }
    }
    private bool _IsRead = default(bool);
    /// <summary>
    /// A false IsRead matches its default, so it is left off the wire, and a missing field 2 reads
    /// back as unread.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsRead", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(default(bool))]
    public bool IsRead
    {
      get { return _IsRead; }
      set { _IsRead = value; }
    }
    private uint _Gold = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }
    private uint _Soul = default(uint);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Soul
    {
      get { return _Soul; }
      set { _Soul = value; }
    }
    private uint _Crystal = default(uint);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Crystal
    {
      get { return _Crystal; }
      set { _Crystal = value; }
    }
    private string _TitalID = string.Empty;
    /// <summary>
    /// The backing field starts as string.Empty to match DefaultValue(""). A mail without field 6
    /// therefore reads back an empty string rather than null, and an empty value is omitted on
    /// write.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"TitalID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string TitalID
    {
      get { return _TitalID; }
      set { _TitalID = value; }
    }
    private string _Tital = string.Empty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Tital", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string Tital
    {
      get { return _Tital; }
      set { _Tital = value; }
    }
    private string _DescriptionID = string.Empty;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"DescriptionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string DescriptionID
    {
      get { return _DescriptionID; }
      set { _DescriptionID = value; }
    }
    private string _Description = string.Empty;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string Description
    {
      get { return _Description; }
      set { _Description = value; }
    }
    private string _AddTime = string.Empty;
    /// <summary>
    /// AddTime is kept as raw text. Nothing here parses it into a time.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"AddTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string AddTime
    {
      get { return _AddTime; }
      set { _AddTime = value; }
    }
    private string _GroupID = string.Empty;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"GroupID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string GroupID
    {
      get { return _GroupID; }
      set { _GroupID = value; }
    }
    /// <summary>
    /// The list is readonly and has only a getter. protobuf-net appends decoded entries to this
    /// instance, so ItemList is never null, and a mail with no field 12 entries leaves it empty.
    /// </summary>
    private readonly List<BagItemSchema> _ItemList = new List<BagItemSchema>();
    [global::ProtoBuf.ProtoMember(12, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<BagItemSchema> ItemList
    {
      get { return _ItemList; }
    }
    /// <summary>
    /// Holds any fields whose numbers this contract does not declare. It is created on demand, so
    /// that unknown data survives a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
