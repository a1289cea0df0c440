/*
 * Declares the protocol buffer message of the game-wide configuration table and its nested row
 * types, all read and written by protobuf-net by field number. The outer message gathers one
 * repeated list per kind of row (fields 2 to 11) and a few single rates and bonuses (fields 12 to
 * 16). Several lists are indexed by position rather than by an id, so the order of rows in the
 * data decides which level, gem type or zone a row belongs to. Every message keeps fields it does
 * not declare in its own extension store, so they survive a read and rewrite.
 */
namespace GalriVo.Inverse
{
  /// <summary>
  /// The game-wide configuration table (df.pb of content id 1, type 1): unit types, classes,
  /// weapons, factions and ranks, the experience and player level tables, gems, ads and the
  /// reward and continue rates.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ConfigContent")]
  public class ConfigContent : global::ProtoBuf.IExtensible
  {
    public ConfigContent() {}
    
    /// <summary>
    /// Field 1. It stays null when the data has no header and is then not written.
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
    /// Get-only list, field 2. protobuf-net appends each decoded row to this same instance in
    /// stored order, so deserializing into a filled object adds the rows again. The other lists
    /// below behave the same way.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitTypeProperty> _unitTypeList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitTypeProperty>();
    [global::ProtoBuf.ProtoMember(2, Name=@"unitTypeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitTypeProperty> unitTypeList
    {
      get { return _unitTypeList; }
    }
    /// <summary>
    /// Field 3 holds UnitClassProperty rows, each only an id and a name.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitClassProperty> _unitClassList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitClassProperty>();
    [global::ProtoBuf.ProtoMember(3, Name=@"unitClassList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitClassProperty> unitClassList
    {
      get { return _unitClassList; }
    }
    /// <summary>
    /// Field 4 holds the weapon rows, each with its attack effect and sound ids.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitWeaponProperty> _unitWeaponList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitWeaponProperty>();
    [global::ProtoBuf.ProtoMember(4, Name=@"unitWeaponList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitWeaponProperty> unitWeaponList
    {
      get { return _unitWeaponList; }
    }
    /// <summary>
    /// Field 5 holds the faction rows. Each row gives the background scene id for its faction.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitFactionProperty> _unitFactionList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitFactionProperty>();
    [global::ProtoBuf.ProtoMember(5, Name=@"unitFactionList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitFactionProperty> unitFactionList
    {
      get { return _unitFactionList; }
    }
    /// <summary>
    /// Field 6 holds one row per rank. The row carries its own rank number, so a reader can match
    /// rows by that number rather than by position.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitRankProperty> _unitRankList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitRankProperty>();
    [global::ProtoBuf.ProtoMember(6, Name=@"unitRankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.UnitRankProperty> unitRankList
    {
      get { return _unitRankList; }
    }
    /// <summary>
    /// Field 7 may hold several experience tables side by side, told apart by ExpTableProperty.id.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty> _expTable = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty>();
    [global::ProtoBuf.ProtoMember(7, Name=@"expTable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty> expTable
    {
      get { return _expTable; }
    }
    /// <summary>
    /// One row per player level: the row of level n is at index n - 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.PlayerProperty> _playerPropertyData = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.PlayerProperty>();
    /// <summary>
    /// Field 8. Because a row's position alone fixes its level, a missing or extra row shifts every
    /// later level. For example, dropping the row at index 4 makes the former level-6 row read as
    /// level 5.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, Name=@"playerPropertyData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.PlayerProperty> playerPropertyData
    {
      get { return _playerPropertyData; }
    }
    /// <summary>
    /// One entry per gem type, in the order of GemComponent.GemType.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.GemProperty> _gemList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.GemProperty>();
    /// <summary>
    /// Field 9. Position, not GemProperty.id, is what ties an entry to a gem type. Reordering the
    /// stored entries therefore changes which images each gem type gets, even when the ids stay the
    /// same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, Name=@"gemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.GemProperty> gemList
    {
      get { return _gemList; }
    }
    /// <summary>
    /// Field 10 holds the rewarded video slots, each with its own placement, cooldown, reward and
    /// enabled flag.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.AdsItem> _adsList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.AdsItem>();
    [global::ProtoBuf.ProtoMember(10, Name=@"adsList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.AdsItem> adsList
    {
      get { return _adsList; }
    }
    /// <summary>
    /// Coin rate per dynamic difficulty zone.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.LevelCoinProperty> _levelCoinData = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.LevelCoinProperty>();
    /// <summary>
    /// Field 11. A LevelCoinProperty has no id and only a pointRate, so the list position of an
    /// entry is the only thing that places it in a zone.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, Name=@"levelCoinData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.LevelCoinProperty> levelCoinData
    {
      get { return _levelCoinData; }
    }
    /// <summary>
    /// Field 12, a float written as 4 fixed bytes. A value of 0 equals the default, so it is left
    /// out on write and reads back as 0.
    /// </summary>
    private float _duplicateRate = default(float);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"duplicateRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float duplicateRate
    {
      get { return _duplicateRate; }
      set { _duplicateRate = value; }
    }
    /// <summary>
    /// Field 13, a fixed 4-byte float. It is omitted when 0, so a table without it reads back 0.
    /// </summary>
    private float _levelContinueDecreaseValue = default(float);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"levelContinueDecreaseValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float levelContinueDecreaseValue
    {
      get { return _levelContinueDecreaseValue; }
      set { _levelContinueDecreaseValue = value; }
    }
    /// <summary>
    /// Field 14, a fixed 4-byte float with the same omit-on-zero rule as the other rates.
    /// </summary>
    private float _levelContinueDecreaseCoinRate = default(float);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"levelContinueDecreaseCoinRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float levelContinueDecreaseCoinRate
    {
      get { return _levelContinueDecreaseCoinRate; }
      set { _levelContinueDecreaseCoinRate = value; }
    }
    /// <summary>
    /// Field 15, a varint int that is omitted when 0. A negative value would still encode, but as
    /// ten bytes, because two's-complement varints sign-extend to 64 bits.
    /// </summary>
    private int _friendBonus = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"friendBonus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int friendBonus
    {
      get { return _friendBonus; }
      set { _friendBonus = value; }
    }
    /// <summary>
    /// Field 16 follows the same encoding and default rules as friendBonus.
    /// </summary>
    private int _strangerBonus = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"strangerBonus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int strangerBonus
    {
      get { return _strangerBonus; }
      set { _strangerBonus = value; }
    }
    /// <summary>
    /// Created lazily through Extensible.GetExtensionObject. It holds any field numbers of this
    /// message that the contract does not list.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// A unit type, e.g. "Hero / Enemy", "Item" or "Equipment".
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitTypeProperty")]
    public class UnitTypeProperty : global::ProtoBuf.IExtensible
    {
      public UnitTypeProperty() {}
      
      /// <summary>
      /// Varint-encoded; an id of 0 is the default and is not written.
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
      /// An empty name is the default and is omitted on write.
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

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitClassProperty")]
    public class UnitClassProperty : global::ProtoBuf.IExtensible
    {
      public UnitClassProperty() {}
      
      /// <summary>
      /// Varint id; 0 is not written and reads back as 0.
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
      /// The class name string. An empty name is not written.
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

    /// <summary>
    /// A weapon with the skill effect (BasicSkillContent.effectList) and sound of its normal attack.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitWeaponProperty")]
    public class UnitWeaponProperty : global::ProtoBuf.IExtensible
    {
      public UnitWeaponProperty() {}
      
      /// <summary>
      /// Weapon id, varint-encoded and omitted when 0.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _name = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      /// <summary>
      /// Stays 0 when the data gives no effect id, because 0 is the default and is not written.
      /// </summary>
      private int _effectID = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"effectID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int effectID
      {
        get { return _effectID; }
        set { _effectID = value; }
      }
      /// <summary>
      /// Stays 0 when the data gives no sound id.
      /// </summary>
      private int _soundID = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"soundID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int soundID
      {
        get { return _soundID; }
        set { _soundID = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A faction; background is the id of the scene shown behind its heroes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitFactionProperty")]
    public class UnitFactionProperty : global::ProtoBuf.IExtensible
    {
      public UnitFactionProperty() {}
      
      /// <summary>
      /// Faction id, varint-encoded and omitted when 0.
      /// </summary>
      private int _id = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _name = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      /// <summary>
      /// A scene id, read as a plain int. It reads back as 0 when absent.
      /// </summary>
      private int _background = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int background
      {
        get { return _background; }
        set { _background = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The level limit of a rank (rarity).
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitRankProperty")]
    public class UnitRankProperty : global::ProtoBuf.IExtensible
    {
      public UnitRankProperty() {}
      
      /// <summary>
      /// The rank this row describes. A row for rank 0 is written without the field and reads back
      /// the same.
      /// </summary>
      private int _rank = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int rank
      {
        get { return _rank; }
        set { _rank = value; }
      }
      /// <summary>
      /// The limit for the rank in the same row. It reads back as 0 when the data omits it.
      /// </summary>
      private int _level = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int level
      {
        get { return _level; }
        set { _level = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// An experience table; the row of level n is data[n - 1].
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ExpTableProperty")]
    public class ExpTableProperty : global::ProtoBuf.IExtensible
    {
      public ExpTableProperty() {}
      
      /// <summary>
      /// Tells apart the tables held side by side in ConfigContent.expTable. It is varint-encoded
      /// and omitted when 0.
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
      /// Get-only, so rows are appended in stored order. Position fixes the level: a table of 50
      /// rows covers levels 1 to 50, with level 50 at data[49].
      /// </summary>
      private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty.DataProperty> _data = new global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty.DataProperty>();
      [global::ProtoBuf.ProtoMember(2, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<GalriVo.Inverse.ConfigContent.ExpTableProperty.DataProperty> data
      {
        get { return _data; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// totalExp is the experience gathered before the level, needExp what the level needs.
      /// </summary>
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DataProperty")]
      public class DataProperty : global::ProtoBuf.IExtensible
      {
        public DataProperty() {}
        
        /// <summary>
        /// Varint int; 0 is omitted on write, so a first-level row with no prior experience carries
        /// no totalExp field at all.
        /// </summary>
        private int _totalExp = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"totalExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int totalExp
        {
          get { return _totalExp; }
          set { _totalExp = value; }
        }
        /// <summary>
        /// The experience this level asks for; it reads back as 0 when absent.
        /// </summary>
        private int _needExp = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"needExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int needExp
        {
          get { return _needExp; }
          set { _needExp = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerProperty")]
    public class PlayerProperty : global::ProtoBuf.IExtensible
    {
      public PlayerProperty() {}
      
      /// <summary>
      /// The experience gathered before this player level. It is 0 and omitted when absent.
      /// </summary>
      private int _totalExp = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"totalExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int totalExp
      {
        get { return _totalExp; }
        set { _totalExp = value; }
      }
      /// <summary>
      /// The experience this player level needs. It reads back as 0 when not written.
      /// </summary>
      private int _needExp = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"needExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int needExp
      {
        get { return _needExp; }
        set { _needExp = value; }
      }
      /// <summary>
      /// Varint int, read back as 0 when the data omits it.
      /// </summary>
      private int _teamCost = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teamCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int teamCost
      {
        get { return _teamCost; }
        set { _teamCost = value; }
      }
      /// <summary>
      /// Stamina value of this player level row; omitted when 0.
      /// </summary>
      private int _stamina = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int stamina
      {
        get { return _stamina; }
        set { _stamina = value; }
      }
      /// <summary>
      /// Friend slot count of this player level row; omitted when 0.
      /// </summary>
      private int _friendSlot = default(int);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"friendSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int friendSlot
      {
        get { return _friendSlot; }
        set { _friendSlot = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Image ids (ImageContent) of a gem: gemImageID in the pool, sgemImageID outside it, effectImageID for its darker effect.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GemProperty")]
    public class GemProperty : global::ProtoBuf.IExtensible
    {
      public GemProperty() {}
      
      /// <summary>
      /// Gem id, varint-encoded. The list position, not this id, ties the entry to a gem type.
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
      /// An ImageContent id, read back as 0 when absent. The same rule applies to sgemImageID and
      /// effectImageID below.
      /// </summary>
      private int _gemImageID = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gemImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int gemImageID
      {
        get { return _gemImageID; }
        set { _gemImageID = value; }
      }
      private int _sgemImageID = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sgemImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int sgemImageID
      {
        get { return _sgemImageID; }
        set { _sgemImageID = value; }
      }
      private int _effectImageID = default(int);
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"effectImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int effectImageID
      {
        get { return _effectImageID; }
        set { _effectImageID = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A rewarded video slot: cooldown is in minutes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdsItem")]
    public class AdsItem : global::ProtoBuf.IExtensible
    {
      public AdsItem() {}
      
      /// <summary>
      /// Slot id, varint-encoded and omitted when 0.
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
      /// The placement string of the slot. An empty placement is not written.
      /// </summary>
      private string _placement = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"placement", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string placement
      {
        get { return _placement; }
        set { _placement = value; }
      }
      /// <summary>
      /// A fixed 4-byte float counting minutes, so 1.5 means ninety seconds and 0 means no
      /// cooldown. A cooldown of 0 is left out of the output.
      /// </summary>
      private float _cooldown = default(float);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cooldown", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float cooldown
      {
        get { return _cooldown; }
        set { _cooldown = value; }
      }
      /// <summary>
      /// Field 4 is a nested RewardItemPack message. It stays null when the slot has no reward in
      /// the data.
      /// </summary>
      private GalriVo.Inverse.RewardItemPack _reward = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public GalriVo.Inverse.RewardItemPack reward
      {
        get { return _reward; }
        set { _reward = value; }
      }
      /// <summary>
      /// false is the default and is not written, so a slot is only switched on when the data sets
      /// this field to true.
      /// </summary>
      private bool _enabled = default(bool);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool enabled
      {
        get { return _enabled; }
        set { _enabled = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelCoinProperty")]
    public class LevelCoinProperty : global::ProtoBuf.IExtensible
    {
      public LevelCoinProperty() {}
      
      /// <summary>
      /// A fixed 4-byte float. A rate of 0 is omitted on write and reads back as 0.
      /// </summary>
      private float _pointRate = default(float);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pointRate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float pointRate
      {
        get { return _pointRate; }
        set { _pointRate = value; }
      }
      /// <summary>
      /// Holds field numbers of this row that the contract does not declare, and is created lazily
      /// on first request.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }
}
