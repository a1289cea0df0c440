/*
 * Defines a protobuf-net message that wraps a single optional base-content sub-message under tag 1
 * and has no other data of its own.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 图片内容
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ImageContent")]
  public class ImageContent : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///基本内容
    /// </summary>
    private GalriVo.Inverse.BaseContent _baseContent = null;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///基本内容
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.BaseContent baseContent
    {
      // Null is the default and is left off the wire; a message with no tag 1 reads back with this
      // still null, so callers need a null check.
      get { return _baseContent; }
      set { _baseContent = value; }
    }

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
