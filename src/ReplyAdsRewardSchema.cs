/*
 * Defines the protobuf-net payload of the ad reward reply: three unsigned currency amounts and a
 * list of bag items. Each field is matched by its ProtoMember number, and a currency left at 0 is
 * not written. So a currency that was not rewarded and a field that is missing both decode as 0.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Reward for a watched ad: currencies gained and items added.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyAdsRewardSchema")]
  public class ReplyAdsRewardSchema : global::ProtoBuf.IExtensible
  {
    public ReplyAdsRewardSchema() {}
    
    /// <summary>
    /// As a uint on a varint, an amount can go from 0 to 4294967295 and can never be negative; Soul
    /// and Crystal follow the same rule.
    /// </summary>
    private uint _Gold = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }
    private uint _Soul = default(uint);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Soul
    {
      get { return _Soul; }
      set { _Soul = value; }
    }
    private uint _Crystal = default(uint);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Crystal
    {
      get { return _Crystal; }
      set { _Crystal = value; }
    }
    /// <summary>
    /// The getter has no setter and the field is readonly, so decoding appends each item to this
    /// list; with no items it stays empty, never null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::GalriVo.Inverse.BagItemSchema> _Items = new global::System.Collections.Generic.List<global::GalriVo.Inverse.BagItemSchema>();
    [global::ProtoBuf.ProtoMember(4, Name=@"Items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::GalriVo.Inverse.BagItemSchema> Items
    {
      get { return _Items; }
    }
    /// <summary>
    /// Keeps fields with unknown numbers so they survive being read and written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
