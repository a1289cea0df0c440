/*
 * Declares the protocol buffer messages of the equipment ability table, which protobuf-net reads
 * and writes by field number. The outer message carries a shared baseContent header as field 1 and
 * a repeated list of EquipmentAbility entries as field 2. Each entry pairs an int id with a
 * command string. Both message classes keep any fields their contract does not declare in their
 * own extension store, so those fields are written back out when the object is serialized again.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The equipment ability table (df.pb of content id 1, type 6): each ability id with the
  /// command of the EquipmentProperty class that applies it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicEquipmentContent")]
  public class BasicEquipmentContent : global::ProtoBuf.IExtensible
  {
    public BasicEquipmentContent() {}
    
    /// <summary>
    /// Stays null when field 1 is absent from the data, and a null header is not written.
    /// </summary>
    private GalriVo.Inverse.BaseContent _baseContent = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.BaseContent baseContent
    {
      get { return _baseContent; }
      set { _baseContent = value; }
    }
    /// <summary>
    /// The list is get-only, so protobuf-net fills this one instance in place and appends entries
    /// in their stored order. Reading into an object that already has entries adds to them rather
    /// than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.BasicEquipmentContent.EquipmentAbility> _abilityList = new global::System.Collections.Generic.List<GalriVo.Inverse.BasicEquipmentContent.EquipmentAbility>();
    [global::ProtoBuf.ProtoMember(2, Name=@"abilityList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.BasicEquipmentContent.EquipmentAbility> abilityList
    {
      get { return _abilityList; }
    }
    /// <summary>
    /// Extensible.GetExtensionObject creates this store only when it is asked with createIfMissing
    /// set to true. It holds fields of this message whose numbers the contract does not name.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentAbility")]
    public class EquipmentAbility : global::ProtoBuf.IExtensible
    {
      public EquipmentAbility() {}
      
      /// <summary>
      /// Encoded as a varint. A value of 0 equals the declared default, so it is left out on write
      /// and reads back as 0.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      /// <summary>
      /// An empty command equals the default, so it is likewise omitted on write and reads back as
      /// "".
      /// </summary>
      private string _command = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"command", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string command
      {
        get { return _command; }
        set { _command = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }
}
