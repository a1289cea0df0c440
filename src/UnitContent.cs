/*
 * A protobuf-net message tree that holds one unit record. The serializer creates each object
 * through its parameterless constructor and fills members by tag number, recursing into the nested
 * message types and appending to the get-only lists. Integers are plain varints (TwosComplement)
 * and floats are four raw bytes (FixedSize). A member equal to its DefaultValue is left off the
 * wire and keeps its initializer value when read back. Every class, the nested ones included,
 * keeps unknown tags in its own extension object and writes them out again, and none holds logic
 * beyond storage.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// One unit (df.pb of type 21): a hero, an enemy, an item or an equipment, with its per-level
  /// stats, its skills, its equipment properties and the layout of its Spine model.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitContent")]
  public class UnitContent : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The serializer builds instances through this constructor, so the field initializers below
    /// are the values of every member absent from the data.
    /// </summary>
    public UnitContent() {}
    
    /// <summary>
    /// Null when tag 1 is absent, since DefaultValue(null) keeps a null reference off the wire, so
    /// readers must check it before use.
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
    /// The initializer and DefaultValue are both empty, so an empty description is not written and
    /// an absent one reads back as empty rather than null.
    /// </summary>
    private string _description = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// The wire carries only the tag number, so this member can be renamed freely. Changing tag 3,
    /// or reusing it for another member, would misread data already written, and the same holds for
    /// every member below.
    /// </summary>
    private int _unitTypeID = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"unitTypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitTypeID
    {
      get { return _unitTypeID; }
      set { _unitTypeID = value; }
    }
    private int _unitClassID = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"unitClassID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitClassID
    {
      get { return _unitClassID; }
      set { _unitClassID = value; }
    }
    private int _unitWeaponID = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"unitWeaponID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitWeaponID
    {
      get { return _unitWeaponID; }
      set { _unitWeaponID = value; }
    }
    /// <summary>
    /// TwosComplement writes a plain varint: an id of 5 takes one byte, 300 takes two, and any
    /// negative value takes ten.
    /// </summary>
    private int _unitFactionID = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"unitFactionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unitFactionID
    {
      get { return _unitFactionID; }
      set { _unitFactionID = value; }
    }
    private int _rank = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    /// <summary>
    /// The initializer and DefaultValue must stay equal. If DefaultValue became 1 while the field
    /// still started at 0, a stored 1 would be left off the wire and read back as 0.
    /// </summary>
    private int _expTableID = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"expTableID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int expTableID
    {
      get { return _expTableID; }
      set { _expTableID = value; }
    }
    private int _cost = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    private int _equipmentLevel = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"equipmentLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int equipmentLevel
    {
      get { return _equipmentLevel; }
      set { _equipmentLevel = value; }
    }
    /// <summary>
    /// False is not written, and an absent tag 11 reads back as false.
    /// </summary>
    private bool _canKnockDown = default(bool);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"canKnockDown", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool canKnockDown
    {
      get { return _canKnockDown; }
      set { _canKnockDown = value; }
    }
    /// <summary>
    /// FixedSize writes the float as four raw bytes after a one-byte key, (12 &lt;&lt; 3) | 5 =
    /// 101, whatever the value. A value of 0 is the default and is not written.
    /// </summary>
    private float _randAtb = default(float);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"randAtb", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float randAtb
    {
      get { return _randAtb; }
      set { _randAtb = value; }
    }
    private float _spineInfoOffsetX = default(float);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"spineInfoOffsetX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float spineInfoOffsetX
    {
      get { return _spineInfoOffsetX; }
      set { _spineInfoOffsetX = value; }
    }
    private float _spineInfoOffsetY = default(float);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"spineInfoOffsetY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float spineInfoOffsetY
    {
      get { return _spineInfoOffsetY; }
      set { _spineInfoOffsetY = value; }
    }
    /// <summary>
    /// The Spine scales are percentages: 150 is 1.5 times.
    /// </summary>
    private float _spineInfoScale = default(float);
    /// <summary>
    /// Both the initializer and DefaultValue are 0, so an absent scale reads back as 0, not as 100.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"spineInfoScale", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float spineInfoScale
    {
      get { return _spineInfoScale; }
      set { _spineInfoScale = value; }
    }
    /// <summary>
    /// Tag 16 is the first member whose key no longer fits one byte: (16 &lt;&lt; 3) | 5 = 133,
    /// above 127, so the key takes two bytes as a varint.
    /// </summary>
    private float _spineAllyScale = default(float);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"spineAllyScale", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float spineAllyScale
    {
      get { return _spineAllyScale; }
      set { _spineAllyScale = value; }
    }
    private float _spineEnemyScale = default(float);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"spineEnemyScale", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float spineEnemyScale
    {
      get { return _spineEnemyScale; }
      set { _spineEnemyScale = value; }
    }
    /// <summary>
    /// One row per level: the row of level n is at index n - 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty> _unitPropertyData = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty>();
    /// <summary>
    /// This get-only list is created with the object, so it is never null. The serializer appends
    /// each decoded tag 18 row in wire order, and an empty list is simply not written. Reading into
    /// an instance that already has rows appends after them rather than replacing them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(18, Name=@"unitPropertyData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty> unitPropertyData
    {
      get { return _unitPropertyData; }
    }
    /// <summary>
    /// Null when tag 19 is absent, so a unit without a team skill has no object here rather than
    /// one with id 0.
    /// </summary>
    private GalriVo.Inverse.UnitContent.TeamSkillProperty _teamSkill = null;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"teamSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public GalriVo.Inverse.UnitContent.TeamSkillProperty teamSkill
    {
      get { return _teamSkill; }
      set { _teamSkill = value; }
    }
    /// <summary>
    /// Each tag 20 entry becomes one element. List order is the wire order in both directions, and
    /// duplicates are kept as separate entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.SkillMatchProperty> _skillMatchData = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.SkillMatchProperty>();
    [global::ProtoBuf.ProtoMember(20, Name=@"skillMatchData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.SkillMatchProperty> skillMatchData
    {
      get { return _skillMatchData; }
    }
    /// <summary>
    /// Follows the same list rules: appended on read, and nothing is written when the list is
    /// empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitBoneEffect> _boneEffectList = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitBoneEffect>();
    [global::ProtoBuf.ProtoMember(21, Name=@"boneEffectList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitBoneEffect> boneEffectList
    {
      get { return _boneEffectList; }
    }
    /// <summary>
    /// One entry per tag 22 message. Every entry's inner lists are filled by that entry's own
    /// contract below.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData> _equipmentPropertyData = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData>();
    [global::ProtoBuf.ProtoMember(22, Name=@"equipmentPropertyData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData> equipmentPropertyData
    {
      get { return _equipmentPropertyData; }
    }
    /// <summary>
    /// Unknown tags read into this object are written again on serialize, so data with members this
    /// contract lacks survives a read and write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// The stats of one level.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitProperty")]
    public class UnitProperty : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// A new row is constructed for each tag 18 entry, so every stat of a row starts at 0 until
      /// its tag is read.
      /// </summary>
      public UnitProperty() {}
      
      /// <summary>
      /// Each integer stat of the row is a plain varint; a 0 stat is not written and reads back as
      /// 0.
      /// </summary>
      private int _allyHP = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"allyHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int allyHP
      {
        get { return _allyHP; }
        set { _allyHP = value; }
      }
      private int _allyPower = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"allyPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int allyPower
      {
        get { return _allyPower; }
        set { _allyPower = value; }
      }
      private int _enemyHP = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"enemyHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int enemyHP
      {
        get { return _enemyHP; }
        set { _enemyHP = value; }
      }
      private int _enemyPower = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"enemyPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int enemyPower
      {
        get { return _enemyPower; }
        set { _enemyPower = value; }
      }
      private int _defend = default(int);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"defend", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int defend
      {
        get { return _defend; }
        set { _defend = value; }
      }
      /// <summary>
      /// Stored per level as an integer, while randAtb on the unit and atb on a pool skill are
      /// floats.
      /// </summary>
      private int _atb = default(int);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"atb", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int atb
      {
        get { return _atb; }
        set { _atb = value; }
      }
      private int _hitRecvValue = default(int);
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hitRecvValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int hitRecvValue
      {
        get { return _hitRecvValue; }
        set { _hitRecvValue = value; }
      }
      private int _hitStunTime = default(int);
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hitStunTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int hitStunTime
      {
        get { return _hitStunTime; }
        set { _hitStunTime = value; }
      }
      private int _knockDwonReducePercentAttack = default(int);
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"knockDwonReducePercentAttack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int knockDwonReducePercentAttack
      {
        get { return _knockDwonReducePercentAttack; }
        set { _knockDwonReducePercentAttack = value; }
      }
      /// <summary>
      /// The reward and price members of the row follow the same rules: one varint each, with 0
      /// left off the wire.
      /// </summary>
      private int _giveExp = default(int);
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"giveExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int giveExp
      {
        get { return _giveExp; }
        set { _giveExp = value; }
      }
      private int _giveCoin = default(int);
      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"giveCoin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int giveCoin
      {
        get { return _giveCoin; }
        set { _giveCoin = value; }
      }
      private int _sellSoul = default(int);
      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"sellSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int sellSoul
      {
        get { return _sellSoul; }
        set { _sellSoul = value; }
      }
      private int _sellCoin = default(int);
      [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"sellCoin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int sellCoin
      {
        get { return _sellCoin; }
        set { _sellCoin = value; }
      }
      private int _mixValue = default(int);
      [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"mixValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int mixValue
      {
        get { return _mixValue; }
        set { _mixValue = value; }
      }
      /// <summary>
      /// Drops are held per level row, so each row lists its own DropItemProperty entries, appended
      /// in wire order when read.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.DropItemProperty> _dropItem = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.DropItemProperty>();
      [global::ProtoBuf.ProtoMember(15, Name=@"dropItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.DropItemProperty> dropItem
      {
        get { return _dropItem; }
      }
      /// <summary>
      /// The pools of this row in wire order. Each pool carries its own HP bounds, count, chance
      /// and skill list.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty> _skillPool = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty>();
      [global::ProtoBuf.ProtoMember(16, Name=@"skillPool", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty> skillPool
      {
        get { return _skillPool; }
      }
      /// <summary>
      /// Each nested class keeps its own unknown tags, so an unknown member inside a row stays with
      /// that row on a round trip.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// One possible drop. Its id and type are varints and its chance is a four-byte float, and no
      /// range is checked on any of them.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DropItemProperty")]
      public class DropItemProperty : global::ProtoBuf.IExtensible
      {
        public DropItemProperty() {}
        
        private int _id = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
          get { return _id; }
          set { _id = value; }
        }
        private int _type = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
          get { return _type; }
          set { _type = value; }
        }
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }

      /// <summary>
      /// A monster's skill round: used while its HP is within minHP..maxHP, with the given chance.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillPoolProperty")]
      public class SkillPoolProperty : global::ProtoBuf.IExtensible
      {
        public SkillPoolProperty() {}
        
        /// <summary>
        /// minHP and maxHP are plain integers with no ordering check here, so a pool with minHP
        /// above maxHP is stored as given.
        /// </summary>
        private int _minHP = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"minHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minHP
        {
          get { return _minHP; }
          set { _minHP = value; }
        }
        private int _maxHP = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"maxHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxHP
        {
          get { return _maxHP; }
          set { _maxHP = value; }
        }
        private int _count = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int count
        {
          get { return _count; }
          set { _count = value; }
        }
        /// <summary>
        /// Four raw bytes per value. Nothing here makes the chances of a row's pools add up to any
        /// total.
        /// </summary>
        private float _chance = default(float);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
          get { return _chance; }
          set { _chance = value; }
        }
        /// <summary>
        /// Repeated tag 5 inside each pool, so one skill sits at
        /// unitPropertyData[row].skillPool[pool].skillList[i].
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty.SkillProperty> _skillList = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty.SkillProperty>();
        [global::ProtoBuf.ProtoMember(5, Name=@"skillList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.UnitProperty.SkillPoolProperty.SkillProperty> skillList
        {
          get { return _skillList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// One skill of a pool. Its atb is a FixedSize float, unlike the row's integer atb.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillProperty")]
        public class SkillProperty : global::ProtoBuf.IExtensible
        {
          public SkillProperty() {}
          
          private int _skillID = default(int);
          [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          [global::System.ComponentModel.DefaultValue(default(int))]
          public int skillID
          {
            get { return _skillID; }
            set { _skillID = value; }
          }
          private int _skillLevel = default(int);
          [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
          [global::System.ComponentModel.DefaultValue(default(int))]
          public int skillLevel
          {
            get { return _skillLevel; }
            set { _skillLevel = value; }
          }
          private float _atb = default(float);
          [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"atb", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
          [global::System.ComponentModel.DefaultValue(default(float))]
          public float atb
          {
            get { return _atb; }
            set { _atb = value; }
          }
          /// <summary>
          /// Empty by default: an empty message is not written and an absent one reads back as
          /// empty, not null.
          /// </summary>
          private string _message = "";
          [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
          [global::System.ComponentModel.DefaultValue("")]
          public string message
          {
            get { return _message; }
            set { _message = value; }
          }
          private global::ProtoBuf.IExtension extensionObject;
          global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
      }
    }

    /// <summary>
    /// The hero's team (active) skill: a CustomSkillContent id with the hero's own name, text, cost and level.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamSkillProperty")]
    public class TeamSkillProperty : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// A unit without tag 19 never reaches this constructor, which is why teamSkill can be null.
      /// </summary>
      public TeamSkillProperty() {}
      
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _customName = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"customName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string customName
      {
        get { return _customName; }
        set { _customName = value; }
      }
      private string _customDesc = "";
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"customDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string customDesc
      {
        get { return _customDesc; }
        set { _customDesc = value; }
      }
      /// <summary>
      /// mana and skillLevel are varints with 0 as the default, so a 0 in either is not written.
      /// </summary>
      private int _mana = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"mana", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int mana
      {
        get { return _mana; }
        set { _mana = value; }
      }
      private int _skillLevel = default(int);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"skillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int skillLevel
      {
        get { return _skillLevel; }
        set { _skillLevel = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A match (ability) skill: its CustomSkillContent id, the gem ids it consumes and its unlock price.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillMatchProperty")]
    public class SkillMatchProperty : global::ProtoBuf.IExtensible
    {
      public SkillMatchProperty() {}
      
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _customName = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"customName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string customName
      {
        get { return _customName; }
        set { _customName = value; }
      }
      private string _customDesc = "";
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"customDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string customDesc
      {
        get { return _customDesc; }
        set { _customDesc = value; }
      }
      /// <summary>
      /// Stored as four raw bytes, so a fractional cooldown reads back with the same
      /// single-precision value it was written with.
      /// </summary>
      private float _cooldown = default(float);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cooldown", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float cooldown
      {
        get { return _cooldown; }
        set { _cooldown = value; }
      }
      /// <summary>
      /// unlockCoin and unlockSoul are separate members, each a varint left off the wire when 0.
      /// </summary>
      private int _unlockCoin = default(int);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"unlockCoin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int unlockCoin
      {
        get { return _unlockCoin; }
        set { _unlockCoin = value; }
      }
      private int _unlockSoul = default(int);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"unlockSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int unlockSoul
      {
        get { return _unlockSoul; }
        set { _unlockSoul = value; }
      }
      private int _upgradeLevel = default(int);
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"upgradeLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int upgradeLevel
      {
        get { return _upgradeLevel; }
        set { _upgradeLevel = value; }
      }
      private int _skillLevel = default(int);
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"skillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int skillLevel
      {
        get { return _skillLevel; }
        set { _skillLevel = value; }
      }
      /// <summary>
      /// Written unpacked: each element gets its own key, (9 &lt;&lt; 3) | 0 = 72, followed by its
      /// varint. So gems {3, 5} take four bytes, 72 3 72 5, an empty list writes nothing, and
      /// repeated ids stay as separate entries.
      /// </summary>
      private readonly global::System.Collections.Generic.List<int> _gems = new global::System.Collections.Generic.List<int>();
      [global::ProtoBuf.ProtoMember(9, Name=@"gems", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::System.Collections.Generic.List<int> gems
      {
        get { return _gems; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// An effect attached to a bone of the unit's Spine model.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitBoneEffect")]
    public class UnitBoneEffect : global::ProtoBuf.IExtensible
    {
      public UnitBoneEffect() {}
      
      /// <summary>
      /// Both strings default to empty, so an effect missing its bone or effect name reads back as
      /// empty, not null.
      /// </summary>
      private string _bone = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"bone", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string bone
      {
        get { return _bone; }
        set { _bone = value; }
      }
      private string _effect = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"effect", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string effect
      {
        get { return _effect; }
        set { _effect = value; }
      }
      /// <summary>
      /// The offsets are four-byte floats, read as 0 when absent.
      /// </summary>
      private float _offsetX = default(float);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"offsetX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float offsetX
      {
        get { return _offsetX; }
        set { _offsetX = value; }
      }
      private float _offsetY = default(float);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"offsetY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float offsetY
      {
        get { return _offsetY; }
        set { _offsetY = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A property of an equipment: id is the BasicEquipmentContent ability id. A random
    /// property counts only when the item rolled it (its property id list names it).
    /// levelArguments holds the arguments of each equipment level.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentPropertyData")]
    public class EquipmentPropertyData : global::ProtoBuf.IExtensible
    {
      public EquipmentPropertyData() {}
      
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private bool _isRandom = default(bool);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isRandom", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool isRandom
      {
        get { return _isRandom; }
        set { _isRandom = value; }
      }
      private bool _isPercentage = default(bool);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isPercentage", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool isPercentage
      {
        get { return _isPercentage; }
        set { _isPercentage = value; }
      }
      /// <summary>
      /// Appended on read like every list here. The entry count is however many EquipmentArguments
      /// messages were stored, and nothing checks it against equipmentLevel.
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData.EquipmentArguments> _levelArguments = new global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData.EquipmentArguments>();
      [global::ProtoBuf.ProtoMember(4, Name=@"levelArguments", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.UnitContent.EquipmentPropertyData.EquipmentArguments> levelArguments
      {
        get { return _levelArguments; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// Protobuf has no field that repeats a repeated field, so each string list sits in a message
      /// of its own, and levelArguments[i].arguments is one whole list.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentArguments")]
      public class EquipmentArguments : global::ProtoBuf.IExtensible
      {
        public EquipmentArguments() {}
        
        /// <summary>
        /// The values stay strings here, and nothing in these classes converts them. Each element
        /// is written as its own tag 1 entry in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _arguments = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(1, Name=@"arguments", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> arguments
        {
          get { return _arguments; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    }
  }
}
