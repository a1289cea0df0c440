/*
 * Declares the protocol buffer messages of the basic skill table for protobuf-net. The outer
 * message holds a baseContent header as field 1, the repeated BasicSkillProperty rows as field 2
 * and the repeated EffectProperty rows as field 3. Each skill row carries an id, a command, a
 * buffType and two optional nested SkillEffectProperty messages. Each effect row carries an id and
 * a name. The classes only hold data: nothing here looks rows up by id or checks that ids are
 * unique.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The basic skill table (df.pb of content id 1, type 2): the skill commands that custom skills
  /// are built from, with their default effects, and the names of the skill effects.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicSkillContent")]
  public class BasicSkillContent : global::ProtoBuf.IExtensible
  {
    public BasicSkillContent() {}
    
    /// <summary>
    /// Field 1 of the table. It is null when the data has no header, and a null header is not
    /// written.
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
    /// Get-only, so protobuf-net adds each decoded skill row to this same list in stored order.
    /// Deserializing twice into one object leaves every row in the list twice.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.BasicSkillProperty> _skillList = new global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.BasicSkillProperty>();
    [global::ProtoBuf.ProtoMember(2, Name=@"skillList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.BasicSkillProperty> skillList
    {
      get { return _skillList; }
    }
    /// <summary>
    /// Field 3 is filled the same way as skillList. Effect rows and skill rows are independent
    /// lists, and no code here ties one to the other.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.EffectProperty> _effectList = new global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.EffectProperty>();
    [global::ProtoBuf.ProtoMember(3, Name=@"effectList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.BasicSkillContent.EffectProperty> effectList
    {
      get { return _effectList; }
    }
    /// <summary>
    /// Keeps fields of this message whose numbers the contract does not declare, so they survive a
    /// read followed by a write. It is created lazily through Extensible.GetExtensionObject.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// command is the skill prefab (component) name. matchSkill and teamSkill are the default
    /// effects, which a CustomSkillContent.SkillProperty may override.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicSkillProperty")]
    public class BasicSkillProperty : global::ProtoBuf.IExtensible
    {
      public BasicSkillProperty() {}
      
      /// <summary>
      /// Varint-encoded, with a default of 0. A row with id 0 is written without the field, so it
      /// reads back the same as a row that never had one.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _command = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"command", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string command
      {
        get { return _command; }
        set { _command = value; }
      }
      /// <summary>
      /// An int with default 0. A buffType of 0 is not written and reads back as 0.
      /// </summary>
      private int _buffType = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buffType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int buffType
      {
        get { return _buffType; }
        set { _buffType = value; }
      }
      /// <summary>
      /// Field 4 is a nested message. It stays null when the data has none, so code that reads it
      /// has to test for null first.
      /// </summary>
      private GalriVo.Inverse.SkillEffectProperty _matchSkill = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"matchSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.SkillEffectProperty matchSkill
      {
        get { return _matchSkill; }
        set { _matchSkill = value; }
      }
      /// <summary>
      /// Field 5 is read independently of matchSkill, so a row may carry either one, both, or
      /// neither. An absent teamSkill stays null.
      /// </summary>
      private GalriVo.Inverse.SkillEffectProperty _teamSkill = null;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"teamSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.SkillEffectProperty teamSkill
      {
        get { return _teamSkill; }
        set { _teamSkill = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A skill effect id and the effect prefab name it stands for.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EffectProperty")]
    public class EffectProperty : global::ProtoBuf.IExtensible
    {
      public EffectProperty() {}
      
      /// <summary>
      /// Varint-encoded; an id of 0 is left out of the output.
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
      /// An empty name equals the default, so it is not written and reads back as "".
      /// </summary>
      private string _name = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }
}
