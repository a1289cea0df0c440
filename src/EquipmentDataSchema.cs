/*
 * A protobuf-net message holding, as field 1, the list of property ids an equipment item carries;
 * fields it does not know are kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// The property ids an equipment item carries.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentDataSchema")]
  public class EquipmentDataSchema : global::ProtoBuf.IExtensible
  {
    public EquipmentDataSchema() {}
    
    /// <summary>
    /// The list is created once and never replaced, so decoded ids are added to this instance, and
    /// an item without properties leaves it empty, not null.
    /// </summary>
    private readonly List<uint> _PropertyIDList = new List<uint>();
    [global::ProtoBuf.ProtoMember(1, Name=@"PropertyIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<uint> PropertyIDList
    {
      get { return _PropertyIDList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
