/*
 * Defines the protobuf-net message tree that carries one level's data. The LevelContent root holds
 * an optional base block, lists of enemy, pattern, wave-list and difficulty entries, an optional
 * bonus, and cost and reward scalars, and each list element is its own nested message class. There
 * is no logic here. protobuf-net reads the ProtoContract and ProtoMember attributes to map each
 * property to a numbered field, builds instances through their parameterless constructors, and
 * fills them through the setters or by adding to the read-only lists. Scalars equal to their
 * DefaultValue and null message references are left off the wire, so an absent field reads back as
 * zero, empty text, false or null.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// Root message. Field numbers 1 to 15 are each used once in this class. On the wire a field is
  /// identified by its number, not by the property name or the Name string, so renumbering or
  /// reusing a number makes existing serialized levels load into the wrong members. Renaming a C#
  /// property leaves the bytes unchanged.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelContent")]
  public class LevelContent : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates an empty instance through this constructor before reading fields into
    /// it, so any field the data omits keeps the initializer value shown beside it.
    /// </summary>
    public LevelContent() {}
    
    /// <summary>
    /// Optional sub-message that starts as null. With DefaultValue(null), a null reference writes
    /// nothing, and reading data without field 1 leaves it null, so code that reads a level has to
    /// check it before dereferencing.
    /// </summary>
    private GalriVo.Inverse.BaseContent _baseContent = null;
    /// <summary>
    /// When set, this is written as a length-delimited message: tag byte (1 &lt;&lt; 3) | 2 = 10,
    /// then the nested message's byte length, then its own fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.BaseContent baseContent
    {
      get { return _baseContent; }
      set { _baseContent = value; }
    }
    /// <summary>
    /// Repeated field 2. The list is created once and the field is readonly, so it is never null
    /// and has no setter. protobuf-net adds each decoded element to this same list, so merging data
    /// into an instance that already holds enemies appends to them rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty> _enemyList = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty>();
    /// <summary>
    /// Each element is written as a separate length-delimited entry with tag (2 &lt;&lt; 3) | 2 =
    /// 18, in list order, and read back in that order. An empty list writes no bytes and reads back
    /// as an empty list.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"enemyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty> enemyList
    {
      get { return _enemyList; }
    }
  
    /// <summary>
    /// Same list handling as enemyList at field 3: every PatternProperty entry gets its own tag
    /// byte (3 &lt;&lt; 3) | 2 = 26, and decoded entries are appended in the order they appear.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty> _patternList = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty>();
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"patternList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty> patternList
    {
      get { return _patternList; }
    }
  
    /// <summary>
    /// Holds WaveListProperty wrappers, each with its own inner list, so a level's waves form a
    /// list of lists. Field 4 gives tag byte 34 per outer entry; the inner lists are encoded inside
    /// each wrapper's length-delimited bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.WaveListProperty> _waveList = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.WaveListProperty>();
    [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"waveList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.WaveListProperty> waveList
    {
      get { return _waveList; }
    }
  
    /// <summary>
    /// Optional LevelBonus that defaults to null and is then omitted entirely. When present it is
    /// written under tag byte (5 &lt;&lt; 3) | 2 = 42.
    /// </summary>
    private GalriVo.Inverse.LevelContent.LevelBonus _bonus = null;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"bonus", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.LevelContent.LevelBonus bonus
    {
      get { return _bonus; }
      set { _bonus = value; }
    }
    /// <summary>
    /// Starts as the empty string rather than null, and DefaultValue is also the empty string, so
    /// an empty title is never written and a missing field reads back as "". A title "Hi" encodes
    /// as tag 50, length 2, then its two UTF-8 bytes.
    /// </summary>
    private string _mailBonusTitle = "";
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"mailBonusTitle", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string mailBonusTitle
    {
      get { return _mailBonusTitle; }
      set { _mailBonusTitle = value; }
    }
    /// <summary>
    /// Same rules as mailBonusTitle, at field 7 with tag byte 58. The length prefix is a varint, so
    /// text longer than 127 UTF-8 bytes needs a two-byte length before the text.
    /// </summary>
    private string _mailBonusContent = "";
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"mailBonusContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string mailBonusContent
    {
      get { return _mailBonusContent; }
      set { _mailBonusContent = value; }
    }
    /// <summary>
    /// A plain int written as a varint (TwosComplement). Zero equals the DefaultValue and is
    /// skipped, so a stored 0 and a missing field both read back as 0. A value of 5 encodes as tag
    /// 64 followed by 5, while a negative value such as -1 is sign-extended and takes ten bytes
    /// after the tag.
    /// </summary>
    private int _stamina = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int stamina
    {
      get { return _stamina; }
      set { _stamina = value; }
    }
    /// <summary>
    /// Bool at field 9, written as a varint. true writes tag 72 followed by 1; false is the default
    /// and writes nothing.
    /// </summary>
    private bool _hasBoss = default(bool);
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"hasBoss", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hasBoss
    {
      get { return _hasBoss; }
      set { _hasBoss = value; }
    }
    /// <summary>
    /// Field 10 follows the same int rules as stamina with tag byte 80. A cost of 300 needs two
    /// varint bytes, so it encodes as 80, 0xAC, 0x02.
    /// </summary>
    private int _costCoin = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"costCoin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costCoin
    {
      get { return _costCoin; }
      set { _costCoin = value; }
    }
    /// <summary>
    /// Field 11, tag byte 88. Values from 1 to 127 take one byte after the tag, 128 and above take
    /// at least two, and 0 is not written.
    /// </summary>
    private int _costSoul = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"costSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costSoul
    {
      get { return _costSoul; }
      set { _costSoul = value; }
    }
    /// <summary>
    /// Field 12, tag byte 96. The three cost fields are independent, so any of them can be zero,
    /// and therefore omitted, without affecting the others.
    /// </summary>
    private int _costCrystal = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"costCrystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int costCrystal
    {
      get { return _costCrystal; }
      set { _costCrystal = value; }
    }
    /// <summary>
    /// Repeated field 13 of PBMailItemPack messages, one entry per element with tag byte (13
    /// &lt;&lt; 3) | 2 = 106. The Name string here only feeds schema output; the bytes depend on
    /// the number 13 alone.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PBMailItemPack> _firstBounus = new global::System.Collections.Generic.List<PBMailItemPack>();
    [global::ProtoBuf.ProtoMemberAttribute(13, Name=@"firstBounus", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PBMailItemPack> firstBounus
    {
      get { return _firstBounus; }
    }
  
    /// <summary>
    /// Field 14, tag byte 112, an int with the usual rule that 0 is omitted and read back as 0.
    /// </summary>
    private int _standardGold = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"standardGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int standardGold
    {
      get { return _standardGold; }
      set { _standardGold = value; }
    }
    /// <summary>
    /// Repeated DifficultData at field 15, with tag byte (15 &lt;&lt; 3) | 2 = 122. Fifteen is the
    /// highest field number whose tag still fits in one byte; any member numbered 16 or more needs
    /// a two-byte tag.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData> _difficultList = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData>();
    [global::ProtoBuf.ProtoMemberAttribute(15, Name=@"difficultList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData> difficultList
    {
      get { return _difficultList; }
    }
  
    /// <summary>
    /// Stores fields read from the wire whose numbers no member above claims. It stays null until
    /// protobuf-net asks for it with createIfMissing true. Its contents are written out again on
    /// serialization, so data carrying extra fields survives a read-write round trip through this
    /// class.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation, reachable only through the interface.
    /// Extensible.GetExtensionObject creates the store through the ref field when createIfMissing
    /// is true; otherwise it returns whatever is already there, which may be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Nested message types
    /// <summary>
    /// One enemy entry of a level. Besides its own scalars, it carries custom drop and skill pool
    /// lists, each beside an isOverride flag, and a levelData list whose LevelData entries repeat
    /// those flag-and-list pairs and add difficulty values. Each flag and its list are separate
    /// fields on the wire, and nothing in this class links them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnemyProperty")]
    public class EnemyProperty : global::ProtoBuf.IExtensible
    {
      public EnemyProperty() {}
      
      /// <summary>
      /// Field 1, an int varint with tag byte 8. A 0 is omitted and reads back as 0, so an unset
      /// link and a link of 0 cannot be told apart after a round trip.
      /// </summary>
      private int _linkUnitID = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"linkUnitID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int linkUnitID
      {
        get { return _linkUnitID; }
        set { _linkUnitID = value; }
      }
      /// <summary>
      /// Field 2, tag byte 16, with the same zero-omitted varint rule.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      /// <summary>
      /// Field 3 string, tag byte 26. It is initialized to "", so a read that lacks field 3 leaves
      /// the empty string instead of null.
      /// </summary>
      private string _name = "";
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      /// <summary>
      /// Field 4, tag byte 32. It is a separate field from LevelData.level, which lives in its own
      /// nested messages.
      /// </summary>
      private int _level = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int level
      {
        get { return _level; }
        set { _level = value; }
      }
      /// <summary>
      /// Bool field 5, tag byte 40. It is independent of the customDropItem list at field 6: the
      /// list is written whether or not this is true, and true with an empty list writes only the
      /// flag.
      /// </summary>
      private bool _isOverrideCustomDropItem = default(bool);
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"isOverrideCustomDropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool isOverrideCustomDropItem
      {
        get { return _isOverrideCustomDropItem; }
        set { _isOverrideCustomDropItem = value; }
      }
      /// <summary>
      /// Repeated DropItemProperty at field 6, tag byte 50 per element. The same DropItemProperty
      /// class is also the element type of LevelData.customDropItem, so changing its fields changes
      /// both places.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty> _customDropItem = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty>();
      [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"customDropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty> customDropItem
      {
        get { return _customDropItem; }
      }
    
      /// <summary>
      /// Bool field 7, tag byte 56, paired in name with customSkillPool but stored independently of
      /// it.
      /// </summary>
      private bool _isOverrideCustomSkillPool = default(bool);
      [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"isOverrideCustomSkillPool", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool isOverrideCustomSkillPool
      {
        get { return _isOverrideCustomSkillPool; }
        set { _isOverrideCustomSkillPool = value; }
      }
      /// <summary>
      /// Repeated SkillPoolProperty at field 8, tag byte 66 per element. SkillPoolProperty is also
      /// the element type of LevelData.customSkillPool.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty> _customSkillPool = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty>();
      [global::ProtoBuf.ProtoMemberAttribute(8, Name=@"customSkillPool", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty> customSkillPool
      {
        get { return _customSkillPool; }
      }
    
      /// <summary>
      /// Repeated LevelData at field 9, tag byte 74. Nothing here keeps level values unique or
      /// ordered across entries, so duplicates are stored and read back exactly as listed.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.LevelData> _levelData = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.LevelData>();
      [global::ProtoBuf.ProtoMemberAttribute(9, Name=@"levelData", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.LevelData> levelData
      {
        get { return _levelData; }
      }
    
      /// <summary>
      /// Each EnemyProperty instance has its own unknown-field store, so extra fields found inside
      /// one enemy stay with that enemy when it is written again.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      #region Nested message types
      /// <summary>
      /// One drop entry with an int id, an int type and a float chance. The float is FixedSize, so
      /// any nonzero chance costs the tag plus four bytes: 0.25 writes tag 29, then 00 00 80 3E in
      /// little-endian order.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DropItemProperty")]
      public class DropItemProperty : global::ProtoBuf.IExtensible
      {
        public DropItemProperty() {}
        
        /// <summary>
        /// Field 1, tag byte 8, zero omitted.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16. It is an int, not an enum, so any value, including negative ones,
        /// passes through reading and writing unchanged.
        /// </summary>
        private int _type = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
          get { return _type; }
          set { _type = value; }
        }
        /// <summary>
        /// Nothing limits the range. A chance of 0 equals the default and is omitted, while every
        /// other float, including negative ones, is stored exactly as given.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
      
        /// <summary>
        /// Per-instance unknown-field store, created on demand through the interface method below.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    
      /// <summary>
      /// Holds two int HP bounds, an int count, a float chance and a skillList of SkillProperty
      /// entries. The class stores only data; no check here orders minHP against maxHP or compares
      /// count with the number of skills.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillPoolProperty")]
      public class SkillPoolProperty : global::ProtoBuf.IExtensible
      {
        public SkillPoolProperty() {}
        
        /// <summary>
        /// Field 1, tag byte 8.
        /// </summary>
        private int _minHP = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"minHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minHP
        {
          get { return _minHP; }
          set { _minHP = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16, independent of minHP on the wire. When both are zero, both are
        /// omitted and the entry carries no HP fields at all.
        /// </summary>
        private int _maxHP = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"maxHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxHP
        {
          get { return _maxHP; }
          set { _maxHP = value; }
        }
        /// <summary>
        /// Field 3, tag byte 24, an int varint with zero omitted.
        /// </summary>
        private int _count = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int count
        {
          get { return _count; }
          set { _count = value; }
        }
        /// <summary>
        /// Field 4 as a fixed four-byte float with tag byte (4 &lt;&lt; 3) | 5 = 37. For example,
        /// 1.5 writes 37, then 00 00 C0 3F.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
        /// <summary>
        /// Repeated SkillProperty at field 5, tag byte 42 per element. Entries are appended while
        /// reading, so their order in the data becomes their order in the list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty.SkillProperty> _skillList = new global::System. Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty.SkillProperty>();
        [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"skillList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty.SkillProperty> skillList
        {
          get { return _skillList; }
        }
      
        /// <summary>
        /// Unknown-field store for this pool entry only.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested message types
        /// <summary>
        /// Leaf message with two ints, a float atb and a string message. In this file it appears
        /// only as the element type of SkillPoolProperty.skillList.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillProperty")]
        public class SkillProperty : global::ProtoBuf.IExtensible
        {
          public SkillProperty() {}
          
          /// <summary>
          /// Field 1, tag byte 8.
          /// </summary>
          private int _skillID = default(int);
          [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          [global::System.ComponentModel.DefaultValue(default(int))]
          public int skillID
          {
            get { return _skillID; }
            set { _skillID = value; }
          }
          /// <summary>
          /// Field 2, tag byte 16, zero omitted like the other ints.
          /// </summary>
          private int _skillLevel = default(int);
          [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"skillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          [global::System.ComponentModel.DefaultValue(default(int))]
          public int skillLevel
          {
            get { return _skillLevel; }
            set { _skillLevel = value; }
          }
          /// <summary>
          /// Field 3 as a fixed float with tag byte 29, four bytes whenever it is nonzero.
          /// </summary>
          private float _atb = default(float);
          [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"atb", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
          [global::System.ComponentModel.DefaultValue(default(float))]
          public float atb
          {
            get { return _atb; }
            set { _atb = value; }
          }
          /// <summary>
          /// Field 4 string with tag byte 34. It defaults to "", so an empty message is not written
          /// and a missing one reads back as "".
          /// </summary>
          private string _message = "";
          [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
          [global::System.ComponentModel.DefaultValue("")]
          public string message
          {
            get { return _message; }
            set { _message = value; }
          }
        
          /// <summary>
          /// Unknown-field store for this skill entry.
          /// </summary>
          private global::ProtoBuf.IExtension extensionObject;
          global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        #endregion
      }
    
      /// <summary>
      /// Per-level record inside an enemy. It has a level number, the same two flag-and-list pairs
      /// as EnemyProperty under different field numbers, and a third flag with HP and power floats.
      /// Each nested message numbers its fields from 1 on its own, so LevelData field 2 and
      /// EnemyProperty field 5 can carry the same kind of flag without clashing.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelData")]
      public class LevelData : global::ProtoBuf.IExtensible
      {
        public LevelData() {}
        
        /// <summary>
        /// Field 1, tag byte 8. A level of 0 is omitted and reads back as 0.
        /// </summary>
        private int _level = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int level
        {
          get { return _level; }
          set { _level = value; }
        }
        /// <summary>
        /// Bool field 2, tag byte 16, stored separately from the list at field 3.
        /// </summary>
        private bool _isOverrideCustomDropItem = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"isOverrideCustomDropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isOverrideCustomDropItem
        {
          get { return _isOverrideCustomDropItem; }
          set { _isOverrideCustomDropItem = value; }
        }
        /// <summary>
        /// Repeated DropItemProperty at field 3, tag byte 26 per element, using the same element
        /// class as EnemyProperty.customDropItem.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty> _customDropItem = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"customDropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.DropItemProperty> customDropItem
        {
          get { return _customDropItem; }
        }
      
        /// <summary>
        /// Bool field 4, tag byte 32.
        /// </summary>
        private bool _isOverrideCustomSkillPool = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"isOverrideCustomSkillPool", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isOverrideCustomSkillPool
        {
          get { return _isOverrideCustomSkillPool; }
          set { _isOverrideCustomSkillPool = value; }
        }
        /// <summary>
        /// Repeated SkillPoolProperty at field 5, tag byte 42 per element.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty> _customSkillPool = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty>();
        [global::ProtoBuf.ProtoMemberAttribute(5, Name=@"customSkillPool", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.EnemyProperty.SkillPoolProperty> customSkillPool
        {
          get { return _customSkillPool; }
        }
      
        /// <summary>
        /// Bool field 6, tag byte 48. It is written independently of the two floats after it, which
        /// are stored even when this is false.
        /// </summary>
        private bool _isOverrideDifficultValue = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"isOverrideDifficultValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isOverrideDifficultValue
        {
          get { return _isOverrideDifficultValue; }
          set { _isOverrideDifficultValue = value; }
        }
        /// <summary>
        /// Field 7, fixed float with tag byte (7 &lt;&lt; 3) | 5 = 61. A value of 0 is omitted.
        /// </summary>
        private float _difficultHPValue = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"difficultHPValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float difficultHPValue
        {
          get { return _difficultHPValue; }
          set { _difficultHPValue = value; }
        }
        /// <summary>
        /// Field 8, fixed float with tag byte 69, encoded like difficultHPValue.
        /// </summary>
        private float _difficultPowerValue = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"difficultPowerValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float difficultPowerValue
        {
          get { return _difficultPowerValue; }
          set { _difficultPowerValue = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this per-level record.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      #endregion
    }
  
    /// <summary>
    /// One pattern with an id, a name, an int linkSceneID and a waveEnemyList of WaveEnemyProperty
    /// entries. The ids here and in the other lists are plain ints; nothing in this file looks one
    /// up in another list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PatternProperty")]
    public class PatternProperty : global::ProtoBuf.IExtensible
    {
      public PatternProperty() {}
      
      /// <summary>
      /// Field 1, tag byte 8.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      /// <summary>
      /// Field 2 string, tag byte 18, defaulting to "".
      /// </summary>
      private string _name = "";
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      /// <summary>
      /// Field 3, tag byte 24, zero omitted.
      /// </summary>
      private int _linkSceneID = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"linkSceneID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int linkSceneID
      {
        get { return _linkSceneID; }
        set { _linkSceneID = value; }
      }
      /// <summary>
      /// Repeated WaveEnemyProperty at field 4, tag byte 34 per element, appended in wire order
      /// while reading.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty> _waveEnemyList = new global::System.Collections. Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty>();
      [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"waveEnemyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty> waveEnemyList
      {
        get { return _waveEnemyList; }
      }
    
      /// <summary>
      /// Unknown-field store for this pattern.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      #region Nested message types
      /// <summary>
      /// One enemy placement within a pattern, made of int and float scalars plus SkinState and
      /// EffectState lists. The floats use four fixed bytes each and the ints use varints. Defaults
      /// of 0 mean a placement with every field zero encodes as an empty message.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WaveEnemyProperty")]
      public class WaveEnemyProperty : global::ProtoBuf.IExtensible
      {
        public WaveEnemyProperty() {}
        
        /// <summary>
        /// Field 1, tag byte 8.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 2, fixed float with tag byte (2 &lt;&lt; 3) | 5 = 21.
        /// </summary>
        private float _x = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float x
        {
          get { return _x; }
          set { _x = value; }
        }
        /// <summary>
        /// Field 3, fixed float with tag byte 29.
        /// </summary>
        private float _y = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float y
        {
          get { return _y; }
          set { _y = value; }
        }
        /// <summary>
        /// Field 4, int varint with tag byte 32.
        /// </summary>
        private int _sn = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"sn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int sn
        {
          get { return _sn; }
          set { _sn = value; }
        }
        /// <summary>
        /// Field 5, tag byte 40. It is separate from EffectState.layer, which is its own field in
        /// another message.
        /// </summary>
        private int _layer = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int layer
        {
          get { return _layer; }
          set { _layer = value; }
        }
        /// <summary>
        /// Repeated SkinState at field 6, tag byte 50 per element.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.SkinState> _skinState = new global::System. Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.SkinState>();
        [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"skinState", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.SkinState> skinState
        {
          get { return _skinState; }
        }
      
        /// <summary>
        /// Repeated EffectState at field 7, tag byte 58 per element.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.EffectState> _effectState = new global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.EffectState>();
        [global::ProtoBuf.ProtoMemberAttribute(7, Name=@"effectState", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.PatternProperty.WaveEnemyProperty.EffectState> effectState
        {
          get { return _effectState; }
        }
      
        /// <summary>
        /// Field 8, fixed float with tag byte 69.
        /// </summary>
        private float _hpOffsetX = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"hpOffsetX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float hpOffsetX
        {
          get { return _hpOffsetX; }
          set { _hpOffsetX = value; }
        }
        /// <summary>
        /// Field 9, fixed float with tag byte (9 &lt;&lt; 3) | 5 = 77. It is stored separately from
        /// hpOffsetX, so either can be zero and omitted alone.
        /// </summary>
        private float _hpOffsetY = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"hpOffsetY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float hpOffsetY
        {
          get { return _hpOffsetY; }
          set { _hpOffsetY = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this placement.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        #region Nested message types
        /// <summary>
        /// A named entry with a string name and a list of int links.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkinState")]
        public class SkinState : global::ProtoBuf.IExtensible
        {
          public SkinState() {}
          
          /// <summary>
          /// Field 1 string, tag byte 10, defaulting to "".
          /// </summary>
          private string _name = "";
          [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
          [global::System.ComponentModel.DefaultValue("")]
          public string name
          {
            get { return _name; }
            set { _name = value; }
          }
          /// <summary>
          /// Repeated int field 2 without IsPacked, so each element gets its own tag byte 16: the
          /// list [3, 7] encodes as 16, 3, 16, 7. An empty list writes nothing.
          /// </summary>
          private readonly global::System.Collections.Generic.List<int> _links = new global::System.Collections.Generic.List<int>();
          [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"links", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          public global::System.Collections.Generic.List<int> links
          {
            get { return _links; }
          }
        
          /// <summary>
          /// Unknown-field store for this entry.
          /// </summary>
          private global::ProtoBuf.IExtension extensionObject;
          global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// An entry with two strings (bone and effect), an int layer and two float offsets.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EffectState")]
        public class EffectState : global::ProtoBuf.IExtensible
        {
          public EffectState() {}
          
          /// <summary>
          /// Field 1 string, tag byte 10.
          /// </summary>
          private string _bone = "";
          [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"bone", DataFormat = global::ProtoBuf.DataFormat.Default)]
          [global::System.ComponentModel.DefaultValue("")]
          public string bone
          {
            get { return _bone; }
            set { _bone = value; }
          }
          /// <summary>
          /// Field 2 string, tag byte 18.
          /// </summary>
          private string _effect = "";
          [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"effect", DataFormat = global::ProtoBuf.DataFormat.Default)]
          [global::System.ComponentModel.DefaultValue("")]
          public string effect
          {
            get { return _effect; }
            set { _effect = value; }
          }
          /// <summary>
          /// Field 3, int varint with tag byte 24.
          /// </summary>
          private int _layer = default(int);
          [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          [global::System.ComponentModel.DefaultValue(default(int))]
          public int layer
          {
            get { return _layer; }
            set { _layer = value; }
          }
          /// <summary>
          /// Field 4, fixed float with tag byte 37.
          /// </summary>
          private float _offsetX = default(float);
          [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"offsetX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
          [global::System.ComponentModel.DefaultValue(default(float))]
          public float offsetX
          {
            get { return _offsetX; }
            set { _offsetX = value; }
          }
          /// <summary>
          /// Field 5, fixed float with tag byte 45.
          /// </summary>
          private float _offsetY = default(float);
          [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"offsetY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
          [global::System.ComponentModel.DefaultValue(default(float))]
          public float offsetY
          {
            get { return _offsetY; }
            set { _offsetY = value; }
          }
        
          /// <summary>
          /// Unknown-field store for this entry.
          /// </summary>
          private global::ProtoBuf.IExtension extensionObject;
          global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        #endregion
      }
    
      #endregion
    }
  
    /// <summary>
    /// Wrapper holding only a list of WaveProperty. A protobuf repeated field cannot directly hold
    /// another repeated field, so this message is what lets LevelContent.waveList hold a list of
    /// lists.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WaveListProperty")]
    public class WaveListProperty : global::ProtoBuf.IExtensible
    {
      public WaveListProperty() {}
      
      /// <summary>
      /// Field 1, tag byte 10 per element. It shares its name with LevelContent.waveList, but that
      /// field is number 4 and holds these wrappers, while this one holds WaveProperty entries.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.WaveListProperty.WaveProperty> _waveList = new global::System.Collections.Generic.List <GalriVo.Inverse.LevelContent.WaveListProperty.WaveProperty>();
      [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"waveList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.WaveListProperty.WaveProperty> waveList
      {
        get { return _waveList; }
      }
    
      /// <summary>
      /// Unknown-field store for this wrapper.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      #region Nested message types
      /// <summary>
      /// Pairs an int id with a float chance.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WaveProperty")]
      public class WaveProperty : global::ProtoBuf.IExtensible
      {
        public WaveProperty() {}
        
        /// <summary>
        /// Field 1, tag byte 8.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 2, fixed float with tag byte 21. A chance of 0 is omitted and reads back as 0.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this entry.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      #endregion
    }
  
    /// <summary>
    /// Holds three int amounts (coin, soul, crystal) and an itemList of LevelBonusItem.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelBonus")]
    public class LevelBonus : global::ProtoBuf.IExtensible
    {
      public LevelBonus() {}
      
      /// <summary>
      /// Field 1, tag byte 8, zero omitted.
      /// </summary>
      private int _coin = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int coin
      {
        get { return _coin; }
        set { _coin = value; }
      }
      /// <summary>
      /// Field 2, tag byte 16.
      /// </summary>
      private int _soul = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int soul
      {
        get { return _soul; }
        set { _soul = value; }
      }
      /// <summary>
      /// Field 3, tag byte 24.
      /// </summary>
      private int _crystal = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int crystal
      {
        get { return _crystal; }
        set { _crystal = value; }
      }
      /// <summary>
      /// Repeated LevelBonusItem at field 4, tag byte 34 per element.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.LevelBonus.LevelBonusItem> _itemList = new global::System.Collections.Generic. List<GalriVo.Inverse.LevelContent.LevelBonus.LevelBonusItem>();
      [global::ProtoBuf.ProtoMemberAttribute(4, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.LevelBonus.LevelBonusItem> itemList
      {
        get { return _itemList; }
      }
    
      /// <summary>
      /// Unknown-field store for this bonus.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      #region Nested message types
      /// <summary>
      /// An id and an amount, both plain ints.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelBonusItem")]
      public class LevelBonusItem : global::ProtoBuf.IExtensible
      {
        public LevelBonusItem() {}
        
        /// <summary>
        /// Field 1, tag byte 8.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16. A negative amount is stored as given but takes ten varint bytes.
        /// </summary>
        private int _amount = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int amount
        {
          get { return _amount; }
          set { _amount = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this item.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      #endregion
    }
  
    /// <summary>
    /// One difficulty setting. It holds an enable flag, stamina, two enemy floats, an optional
    /// firstBonus, an int rewardList, optional normal and boss drop data, and a recommendedValue
    /// float. Both drop sub-messages default to null, so a difficulty read without them has
    /// neither.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DifficultData")]
    public class DifficultData : global::ProtoBuf.IExtensible
    {
      public DifficultData() {}
      
      /// <summary>
      /// Bool field 1, tag byte 8. false is omitted, so an entry with every field at its default
      /// writes no bytes.
      /// </summary>
      private bool _enable = default(bool);
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"enable", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool enable
      {
        get { return _enable; }
        set { _enable = value; }
      }
      /// <summary>
      /// Field 2, tag byte 16. It is stored independently of LevelContent.stamina.
      /// </summary>
      private int _stamina = default(int);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int stamina
      {
        get { return _stamina; }
        set { _stamina = value; }
      }
      /// <summary>
      /// Field 3, fixed float with tag byte 29.
      /// </summary>
      private float _enemyHPValue = default(float);
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"enemyHPValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float enemyHPValue
      {
        get { return _enemyHPValue; }
        set { _enemyHPValue = value; }
      }
      /// <summary>
      /// Field 4, fixed float with tag byte 37.
      /// </summary>
      private float _enemyPowerValue = default(float);
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"enemyPowerValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float enemyPowerValue
      {
        get { return _enemyPowerValue; }
        set { _enemyPowerValue = value; }
      }
      /// <summary>
      /// Optional RewardMail at field 5, tag byte 42. It is null by default and then not written.
      /// </summary>
      private RewardMail _firstBonus = null;
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"firstBonus", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public RewardMail firstBonus
      {
        get { return _firstBonus; }
        set { _firstBonus = value; }
      }
      /// <summary>
      /// Repeated int field 6 without packing, so each element gets its own tag byte 48. The list
      /// [300] encodes as 48, 0xAC, 0x02.
      /// </summary>
      private readonly global::System.Collections.Generic.List<int> _rewardList = new global::System.Collections.Generic.List<int>();
      [global::ProtoBuf.ProtoMemberAttribute(6, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::System.Collections.Generic.List<int> rewardList
      {
        get { return _rewardList; }
      }
    
      /// <summary>
      /// Optional NormalDropData at field 7, tag byte 58. It holds two more nesting levels, groups
      /// and then items.
      /// </summary>
      private GalriVo.Inverse.LevelContent.DifficultData.NormalDropData _normalDropData = null;
      [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"normalDropData", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.LevelContent.DifficultData.NormalDropData normalDropData
      {
        get { return _normalDropData; }
        set { _normalDropData = value; }
      }
      /// <summary>
      /// Optional BossDropData at field 8, tag byte 66.
      /// </summary>
      private GalriVo.Inverse.LevelContent.DifficultData.BossDropData _bossDropData = null;
      [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"bossDropData", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.LevelContent.DifficultData.BossDropData bossDropData
      {
        get { return _bossDropData; }
        set { _bossDropData = value; }
      }
      /// <summary>
      /// Field 9, fixed float with tag byte 77.
      /// </summary>
      private float _recommendedValue = default(float);
      [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"recommendedValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float recommendedValue
      {
        get { return _recommendedValue; }
        set { _recommendedValue = value; }
      }
      /// <summary>
      /// Unknown-field store for this difficulty entry.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      #region Nested message types
      /// <summary>
      /// Innermost normal-drop entry with three ints: an id and a level range.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NormalDropItem")]
      public class NormalDropItem : global::ProtoBuf.IExtensible
      {
        public NormalDropItem() {}
        
        /// <summary>
        /// Field 1, tag byte 8.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16.
        /// </summary>
        private int _minLevel = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"minLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minLevel
        {
          get { return _minLevel; }
          set { _minLevel = value; }
        }
        /// <summary>
        /// Field 3, tag byte 24. minLevel and maxLevel are independent fields, stored exactly as
        /// set in either order.
        /// </summary>
        private int _maxLevel = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"maxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxLevel
        {
          get { return _maxLevel; }
          set { _maxLevel = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this item.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      /// <summary>
      /// A float chance plus a list of NormalDropItem entries.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NormalDropGroup")]
      public class NormalDropGroup : global::ProtoBuf.IExtensible
      {
        public NormalDropGroup() {}
        
        /// <summary>
        /// Field 1, fixed float with tag byte (1 &lt;&lt; 3) | 5 = 13.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
        /// <summary>
        /// Repeated NormalDropItem at field 2, tag byte 18 per element.
        /// </summary>
        private readonly global::System.Collections.Generic. List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropItem> _itemList = new global::System.Collections. Generic.List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropItem>();
        [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropItem> itemList
        {
          get { return _itemList; }
        }
      
        /// <summary>
        /// Unknown-field store for this group.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      /// <summary>
      /// Top of the normal drop path: int minAmount and maxAmount and a groupList. The path
      /// therefore runs DifficultData, then NormalDropData, then NormalDropGroup, then
      /// NormalDropItem.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NormalDropData")]
      public class NormalDropData : global::ProtoBuf.IExtensible
      {
        public NormalDropData() {}
        
        /// <summary>
        /// Field 1, int varint with tag byte 8.
        /// </summary>
        private int _minAmount = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"minAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minAmount
        {
          get { return _minAmount; }
          set { _minAmount = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16.
        /// </summary>
        private int _maxAmount = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"maxAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxAmount
        {
          get { return _maxAmount; }
          set { _maxAmount = value; }
        }
        /// <summary>
        /// Repeated NormalDropGroup at field 3, tag byte 26 per element.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropGroup> _groupList = new global::System.Collections. Generic.List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropGroup>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"groupList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData.NormalDropGroup> groupList
        {
          get { return _groupList; }
        }
      
        /// <summary>
        /// Unknown-field store for this drop data.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      /// <summary>
      /// A flat boss drop entry that holds the chance, id and level range together in one message,
      /// where the normal path splits them between a group and its items.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BossDropGroup")]
      public class BossDropGroup : global::ProtoBuf.IExtensible
      {
        public BossDropGroup() {}
        
        /// <summary>
        /// Field 1, fixed float with tag byte 13.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
        /// <summary>
        /// Field 2, tag byte 16.
        /// </summary>
        private int _id = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        /// <summary>
        /// Field 3, tag byte 24.
        /// </summary>
        private int _minLevel = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"minLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minLevel
        {
          get { return _minLevel; }
          set { _minLevel = value; }
        }
        /// <summary>
        /// Field 4, tag byte 32, stored independently of minLevel.
        /// </summary>
        private int _maxLevel = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"maxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxLevel
        {
          get { return _maxLevel; }
          set { _maxLevel = value; }
        }
      
        /// <summary>
        /// Unknown-field store for this group.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      /// <summary>
      /// Float minAmount and maxAmount plus a list of BossDropGroup entries.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BossDropData")]
      public class BossDropData : global::ProtoBuf.IExtensible
      {
        public BossDropData() {}
        
        /// <summary>
        /// Unlike NormalDropData, this amount is a float, written as tag byte 13 plus four bytes;
        /// 2.0 encodes as 00 00 00 40.
        /// </summary>
        private float _minAmount = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"minAmount", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float minAmount
        {
          get { return _minAmount; }
          set { _minAmount = value; }
        }
        /// <summary>
        /// Field 2, fixed float with tag byte 21.
        /// </summary>
        private float _maxAmount = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"maxAmount", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float maxAmount
        {
          get { return _maxAmount; }
          set { _maxAmount = value; }
        }
        /// <summary>
        /// Repeated BossDropGroup at field 3, tag byte 26 per element, one nesting level shallower
        /// than the normal drop path.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData.BossDropGroup> _itemList = new global::System.Collections. Generic.List<GalriVo.Inverse.LevelContent.DifficultData.BossDropGroup>();
        [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.LevelContent.DifficultData.BossDropGroup> itemList
        {
          get { return _itemList; }
        }
      
        /// <summary>
        /// Unknown-field store for this boss drop data.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
      
      #endregion
    }
    
    #endregion
  }
  
}
