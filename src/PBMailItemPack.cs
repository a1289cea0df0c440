/*
 * Defines a protobuf-net mail message carrying a title, a body text and an optional reward pack.
 * The pack is a nested PBGiveItemPack sub-message, so one mail holds at most one pack, with all of
 * its currencies and items inside it.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// 邮件礼包
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBMailItemPack")]
  public class PBMailItemPack : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///邮件标题
    /// </summary>
    private string _mailTitle = string.Empty;

    /// <summary>
    ///邮件内容
    /// </summary>
    private string _mailContent = string.Empty;

    /// <summary>
    ///礼包数据
    /// </summary>
    private GalriVo.Inverse.PBGiveItemPack _data = null;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///邮件标题
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mailTitle", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string mailTitle
    {
      // The initializer matches DefaultValue(""), so a new object and one read without tag 1 start
      // out alike; the same holds for mailContent and tag 2.
      get { return _mailTitle; }
      set { _mailTitle = value; }
    }

    /// <summary>
    ///邮件内容
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mailContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string mailContent
    {
      get { return _mailContent; }
      set { _mailContent = value; }
    }

    /// <summary>
    ///礼包数据
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.PBGiveItemPack data
    {
      // Null is the default and is not written; a mail read without tag 3 has no pack, so readers
      // need a null check before reaching coin or itemList.
      get { return _data; }
      set { _data = value; }
    }

    /// <summary>
    /// Unknown fields of the mail itself are kept here, apart from those of the nested pack.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
