/*
 * Defines a protobuf-net message for a custom skill. It holds an optional base-content block, four
 * integer stats, a text field and a repeated list of property entries. Each property entry carries
 * an id, two optional effect-property overrides and a list of argument groups. Each group wraps
 * its own list of strings, so the wire carries a list of string lists. When reading, protobuf-net
 * fills the objects by calling the setters and by adding to the get-only lists, and nothing here
 * does more than store values.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// Trunk - 自定义技能
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CustomSkillContent")]
  public class CustomSkillContent : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    ///基本内容
    /// </summary>
    private GalriVo.Inverse.BaseContent _baseContent = null;

    /// <summary>
    ///技能等级
    /// </summary>
    private int _skillLevel;

    /// <summary>
    ///技能图片
    /// </summary>
    private int _skillImageID;

    /// <summary>
    ///技能描述
    /// </summary>
    private string _description = string.Empty;

    /// <summary>
    ///技能消耗魔力
    /// </summary>
    private int _mana;

    /// <summary>
    ///技能触发次数
    /// </summary>
    private int _hitCount;

    /// <summary>
    ///技能属性加成值
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty> _skillPropertyData = new global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty>();
    /// <summary>
    /// Holds any fields read from the wire whose tags this class does not declare, so they are
    /// written back out when the object is serialized again instead of being dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    ///基本内容
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.BaseContent baseContent
    {
      // Null means there is no base block; with DefaultValue(null) a null value is left off the
      // wire, and a message without tag 1 reads back with this still null.
      get { return _baseContent; }
      set { _baseContent = value; }
    }

    /// <summary>
    ///技能等级
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int skillLevel
    {
      // TwosComplement writes a plain varint: 3 takes one byte, 300 takes two, and any negative
      // value takes ten; 0 equals the default and is not written.
      get { return _skillLevel; }
      set { _skillLevel = value; }
    }

    /// <summary>
    ///技能图片
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int skillImageID
    {
      // Stored as a bare int id; no range check is made here, and 0 is omitted like the other
      // defaults.
      get { return _skillImageID; }
      set { _skillImageID = value; }
    }

    /// <summary>
    ///技能描述
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      // The initializer matches DefaultValue(""), so an object built locally and one read from a
      // message lacking tag 4 start out identical.
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    ///技能消耗魔力
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mana", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mana
    {
      // Same encoding as skillLevel; a negative cost is accepted but takes ten bytes on the wire.
      get { return _mana; }
      set { _mana = value; }
    }

    /// <summary>
    ///技能触发次数
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hitCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hitCount
    {
      get { return _hitCount; }
      set { _hitCount = value; }
    }

    /// <summary>
    ///技能属性加成值
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, Name=@"skillPropertyData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty> skillPropertyData
    {
      // Get-only: protobuf-net reads repeated tag 7 by adding each entry to this existing list, so
      // reading into an object that already holds entries appends rather than replaces. The
      // readonly field keeps the list from ever being null.
      get { return _skillPropertyData; }
    }

      
    /// <summary>
    ///技能属性
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillProperty")]
    public class SkillProperty : global::ProtoBuf.IExtensible
    {
      
      /// <summary>
      ///属性ID
      /// </summary>
      private int _id;

      /// <summary>
      ///匹配技能属性具体数值
      /// </summary>
      private GalriVo.Inverse.SkillEffectProperty _overrideMatchSkill = null;

      /// <summary>
      ///队伍技能属性具体数值
      /// </summary>
      private GalriVo.Inverse.SkillEffectProperty _overrideTeamSkill = null;
      /// <summary>
      /// A message cannot hold a repeated field of repeated values directly, so each inner string
      /// list is wrapped in its own SkillArguments entry.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty.SkillArguments> _propertyData = new global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty.SkillArguments>();
      /// <summary>
      /// Unknown-field storage for this nested message, kept apart from the outer class's storage.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      /// <summary>
      ///属性ID
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        // Zero is the default and is not written, so an id of 0 and a missing id read back the
        // same.
        get { return _id; }
        set { _id = value; }
      }

      /// <summary>
      ///匹配技能属性具体数值
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"overrideMatchSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.SkillEffectProperty overrideMatchSkill
      {
        // Both overrides are optional sub-messages; null skips tag 2 or 3 entirely, and a reader
        // has to treat null as no override.
        get { return _overrideMatchSkill; }
        set { _overrideMatchSkill = value; }
      }

      /// <summary>
      ///队伍技能属性具体数值
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"overrideTeamSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.SkillEffectProperty overrideTeamSkill
      {
        get { return _overrideTeamSkill; }
        set { _overrideTeamSkill = value; }
      }
      /// <summary>
      /// Repeated fields keep their order on the wire, so index positions in this list survive a
      /// round trip.
      /// </summary>
      [global::ProtoBuf.ProtoMember(4, Name=@"propertyData", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.CustomSkillContent.SkillProperty.SkillArguments> propertyData
      {
        get { return _propertyData; }
      }

        
      /// <summary>
      ///技能属性参数
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillArguments")]
      public class SkillArguments : global::ProtoBuf.IExtensible
      {
        
        /// <summary>
        /// Each string becomes its own tag-1 entry; order is preserved and duplicates are kept.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _arguments = new global::System.Collections.Generic.List<string>();
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, Name=@"arguments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> arguments
        {
          get { return _arguments; }
        }

        /// <summary>
        /// The explicit implementation keeps extension access off the public surface; with
        /// createIfMissing false it returns the stored object or null without allocating.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    
      /// <summary>
      /// Same pattern as the argument class, bound to this level's own extension field.
      /// </summary>
      ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Outer-message counterpart; each of the three nested levels keeps its unknown fields
    /// separately.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
