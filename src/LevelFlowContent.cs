/*
 * Defines a protobuf-net message tree for level flow data: a root LevelFlowContent holds lands,
 * each land holds factions, each faction holds acts, and each act holds level details, time
 * triggers with their events, and optional challenge reward tables. Every class is a plain data
 * holder with no logic, so all behaviour comes from the serializer reading the ProtoMember tags,
 * formats and DefaultValue attributes. On write, a scalar equal to its DefaultValue is skipped.
 * Every field starts at that same value, so an absent field reads back unchanged. Collection
 * properties are getter-only over readonly lists, so deserialization adds items into the existing
 * list. Every class keeps an extension slot so unknown tags survive a read and write cycle.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{

    #region LevelFlowContent

    /// <summary>
    /// Root message. Its fields are tagged 1 to 5, and the tag numbers, not the order of
    /// declaration in the source, define the wire layout. That is why challengeLastTime (tag 4) and
    /// progress (tag 3) can sit below the nested classes without effect. Changing any tag number
    /// makes older data unreadable or misread.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = "LevelFlowContent")]
    [global::System.Serializable]
    public class LevelFlowContent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Single nested message under tag 1. It stays null until assigned or read, and with
        /// DefaultValue(null) a null here is simply not written.
        /// </summary>
        private BaseContent _baseContent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }

        /// <summary>
        /// Static land tree under tag 2. The field is readonly and has no setter, so callers
        /// replace contents with Clear or Add rather than assignment. Deserializing into an
        /// existing instance appends to whatever is already in the list.
        /// </summary>
        private readonly List<LevelFlowContent.LevelLand> _lands = new List<LevelFlowContent.LevelLand>();
        [ProtoMember(2, Name = "lands", DataFormat = DataFormat.Default)]
        public List<LevelFlowContent.LevelLand> lands { get { return _lands; } }


        /// <summary>
        /// One land, the top level of the static tree: an id, a display name, an image reference
        /// and its ordered factions. LevelProgress.landID and UnlockLevel point into this level by
        /// id.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelLand")]
        public class LevelLand : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Encoded as a plain varint (TwosComplement, not zigzag). Small positive ids such as 5
            /// take one byte, while any negative id takes ten bytes on the wire.
            /// </summary>
            private int _id;
            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Starts as an empty string to match DefaultValue(""). An empty name is therefore
            /// omitted on write and comes back as "" rather than null when the tag is absent.
            /// </summary>
            private string _name = "";
            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default), DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }

            /// <summary>
            /// Integer reference only. Nothing in this type resolves it to an image, so a value of
            /// 0 is both the default and omitted from the output.
            /// </summary>
            private int _linkImageID;
            [ProtoMember(3, IsRequired = false, Name = "linkImageID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int linkImageID
            {
                get { return _linkImageID; }
                set { _linkImageID = value; }
            }

            /// <summary>
            /// Child factions under tag 4, kept in list order. Each element is written as its own
            /// length-delimited LevelFaction message.
            /// </summary>
            private readonly List<LevelFlowContent.LevelFaction> _factions = new List<LevelFlowContent.LevelFaction>();
            [ProtoMember(4, Name = "factions", DataFormat = DataFormat.Default)]
            public List<LevelFlowContent.LevelFaction> factions { get { return _factions; } }

            /// <summary>
            /// Backing store for the IExtensible contract. Extensible.GetExtensionObject creates it
            /// lazily only when createIfMissing is true, and it holds fields with tags this class
            /// does not declare so they are written back out unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Second level of the tree. It repeats the id/name/linkImageID triple of LevelLand, then
        /// adds a 2D position, two flags, its acts and an effect string. LevelProgress.factionID
        /// refers to these ids.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelFaction")]
        public class LevelFaction : global::ProtoBuf.IExtensible
        {
            private int _id;
            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }


            private string _name = "";
            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default), DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _linkImageID;
            [ProtoMember(3, IsRequired = false, Name = "linkImageID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int linkImageID
            {
                get { return _linkImageID; }
                set { _linkImageID = value; }
            }
            /// <summary>
            /// Floats use FixedSize, so every non-zero x costs exactly four payload bytes whatever
            /// its magnitude. An x of 0 equals the default and is not written at all.
            /// </summary>
            private float _x;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "x", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
            public float x
            {
                get { return _x; }
                set { _x = value; }
            }
            /// <summary>
            /// Same encoding as x. An exact 0 is skipped on write and restored as 0 on read, so a
            /// faction placed at the origin produces no position bytes.
            /// </summary>
            private float _y;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "y", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
            public float y
            {
                get { return _y; }
                set { _y = value; }
            }

            /// <summary>
            /// Bool with default false. Only a true value reaches the wire, as a one-byte varint
            /// under tag 6.
            /// </summary>
            private bool _alwaysOpen;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "alwaysOpen", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
            public bool alwaysOpen
            {
                get { return _alwaysOpen; }
                set { _alwaysOpen = value; }
            }
            /// <summary>
            /// Stored and serialized like alwaysOpen under tag 7. Nothing in this type reads the
            /// flag, so any effect it has lies with the code that consumes the data.
            /// </summary>
            private bool _debugMode;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "debugMode", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
            public bool debugMode
            {
                get { return _debugMode; }
                set { _debugMode = value; }
            }


            /// <summary>
            /// Ordered acts of this faction under tag 8, getter-only like the other lists.
            /// LevelProgress.actID and the unlock pairs refer to the ids found here.
            /// </summary>
            private readonly List<LevelFlowContent.LevelAct> _acts = new List<LevelFlowContent.LevelAct>();
            [ProtoMember(8, Name = "acts", DataFormat = DataFormat.Default)]
            public List<LevelFlowContent.LevelAct> acts { get { return _acts; } }


            /// <summary>
            /// Free-form string under tag 9 with the same empty-string default rule as name. This
            /// type does not parse or check its contents.
            /// </summary>
            private string _effect = "";
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "effect", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
            public string effect
            {
                get { return _effect; }
                set { _effect = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Third level of the tree: an act groups its playable LevelDetail entries, the
        /// LevelActTrigger windows that govern it, an integer type and an optional ChallengeData
        /// block. The nested ChallengeData type is referred to as LevelAct.ChallengeData from
        /// outside.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelAct")]
        public class LevelAct : global::ProtoBuf.IExtensible
        {
            private int _id;
            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private string _name = "";
            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default), DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _linkImageID;
            [ProtoMember(3, IsRequired = false, Name = "linkImageID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int linkImageID
            {
                get { return _linkImageID; }
                set { _linkImageID = value; }
            }
            /// <summary>
            /// Default false, and only a true value is written. This type does not relate the flag
            /// to the triggers list; any interplay between them is decided by the consuming code.
            /// </summary>
            private bool _defaultOpen;
            [ProtoMember(4, IsRequired = false, Name = "defaultOpen", DataFormat = DataFormat.Default), DefaultValue(default(bool))]
            public bool defaultOpen
            {
                get { return _defaultOpen; }
                set { _defaultOpen = value; }
            }
            /// <summary>
            /// Level entries of the act under tag 5. The deepest LevelProgress coordinate, levelID,
            /// refers to LevelDetail.id values kept here.
            /// </summary>
            private readonly List<LevelFlowContent.LevelDetail> _levels = new List<LevelFlowContent.LevelDetail>();
            [ProtoMember(5, Name = "levels", DataFormat = DataFormat.Default)]
            public List<LevelFlowContent.LevelDetail> levels { get { return _levels; } }

            /// <summary>
            /// Time windows for this act under tag 6. The list can be empty, and an empty list
            /// writes nothing, so it cannot be told apart from an absent one after a round trip.
            /// </summary>
            private readonly List<LevelFlowContent.LevelActTrigger> _triggers = new List<LevelFlowContent.LevelActTrigger>();
            [ProtoMember(6, Name = "triggers", DataFormat = DataFormat.Default)]
            public List<LevelFlowContent.LevelActTrigger> triggers { get { return _triggers; } }
            /// <summary>
            /// Plain int under tag 7 with default 0. No enum is attached in this type, so any
            /// meaning of the numbers lives outside it.
            /// </summary>
            private int _type;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }

            /// <summary>
            /// Optional nested message under tag 8. It remains null unless assigned or present in
            /// the data, so readers must null-check before touching challenge.rank and the other
            /// lists.
            /// </summary>
            private LevelAct.ChallengeData _challenge;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "challenge", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
            public LevelAct.ChallengeData challenge
            {
                get { return _challenge; }
                set { _challenge = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

            /// <summary>
            /// Reward configuration for a challenge act: three reward tables (rank, personal,
            /// world) and a mail title and body for each table. Each table is a getter-only list,
            /// so an act with a challenge block but no entries serializes only its scalar fields.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ChallengeData")]
            public class ChallengeData : global::ProtoBuf.IExtensible
            {
                /// <summary>
                /// Numeric challenge type under tag 1, default 0 and omitted when 0. Like
                /// LevelAct.type, it is not tied to an enum here.
                /// </summary>
                private int _type;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                public int type
                {
                    get { return _type; }
                    set { _type = value; }
                }
                /// <summary>
                /// Rank reward rows under tag 2. Each ChallengeRankItem carries its own type, value
                /// and reward; the list order is kept as written.
                /// </summary>
                private readonly List<LevelFlowContent.LevelAct.ChallengeData.ChallengeRankItem> _rank = new List<LevelFlowContent.LevelAct.ChallengeData.ChallengeRankItem>();
                [global::ProtoBuf.ProtoMember(2, Name = "rank", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public List<LevelFlowContent.LevelAct.ChallengeData.ChallengeRankItem> rank
                {
                    get { return _rank;}
                }
                /// <summary>
                /// Personal reward rows under tag 3. Each row can also carry zone lists of level
                /// ids, which makes it the only deeply nested table.
                /// </summary>
                private readonly List<LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem> _personal = new List<LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem>();
                [global::ProtoBuf.ProtoMember(3, Name = "personal", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public List<LevelFlowContent.LevelAct.ChallengeData.ChallengePersonalItem> personal
                {
                    get { return _personal; }
                }
                /// <summary>
                /// World reward rows under tag 4, each a value and a reward. The element type name
                /// is spelled ChallengeWorlditem in both the class and the contract name, and other
                /// code must use that exact spelling.
                /// </summary>
                private readonly List<LevelFlowContent.LevelAct.ChallengeData.ChallengeWorlditem> _world = new List<LevelFlowContent.LevelAct.ChallengeData.ChallengeWorlditem>();
                [global::ProtoBuf.ProtoMember(4, Name = "world", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public List<LevelFlowContent.LevelAct.ChallengeData.ChallengeWorlditem> world
                {
                    get { return _world; }
                }

                /// <summary>
                /// The six mail strings (tags 5 to 10) pair up as title and content for the rank,
                /// personal and world tables in that order. Each starts empty, and an empty string
                /// is not written.
                /// </summary>
                private string _mailRankTitle = "";
                [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "mailRankTitle", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailRankTitle
                {
                    get { return _mailRankTitle; }
                    set { _mailRankTitle = value; }
                }
                private string _mailRankContent = "";
                [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "mailRankContent", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailRankContent
                {
                    get { return _mailRankContent; }
                    set { _mailRankContent = value; }
                }
                private string _mailPersonalTitle = "";
                [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "mailPersonalTitle", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailPersonalTitle
                {
                    get { return _mailPersonalTitle; }
                    set { _mailPersonalTitle = value; }
                }
                private string _mailPersonalContent = "";
                [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "mailPersonalContent", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailPersonalContent
                {
                    get { return _mailPersonalContent; }
                    set { _mailPersonalContent = value; }
                }
                private string _mailWorldTitle = "";
                [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "mailWorldTitle", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailWorldTitle
                {
                    get { return _mailWorldTitle; }
                    set { _mailWorldTitle = value; }
                }
                private string _mailWorldContent = "";
                [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "mailWorldContent", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
                public string mailWorldContent
                {
                    get { return _mailWorldContent; }
                    set { _mailWorldContent = value; }
                }

                /// <summary>
                /// Unknown-field store for ChallengeData, the same lazily created extension slot
                /// that every other message in this tree uses.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

                /// <summary>
                /// One row of the rank table: an int type, an int value and a GiveItem reward
                /// message. All three are optional on the wire and fall back to 0, 0 and null.
                /// </summary>
                [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ChallengeRankItem")]
                public class ChallengeRankItem : global::ProtoBuf.IExtensible
                {
                    private int _type;
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                    public int type
                    {
                        get { return _type; }
                        set { _type = value; }
                    }
                
                    /// <summary>
                    /// Integer value paired with type. This class does not interpret either number,
                    /// so how the value compares against a player's rank is decided by the
                    /// consuming code.
                    /// </summary>
                    private int _value;
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                    public int value
                    {
                        get { return _value; }
                        set { _value = value; }
                    }

                    /// <summary>
                    /// Nested GiveItem message under tag 3. It stays null when absent, and a null
                    /// reward is not serialized, so a row can exist without any reward.
                    /// </summary>
                    private GiveItem _reward;
                    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "reward", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
                    public GiveItem reward
                    {
                        get { return _reward; }
                        set { _reward = value; }
                    }

                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                }

                /// <summary>
                /// One row of the personal table: an int value, a GiveItem reward, a list of
                /// ZoneData groups and an int image reference. Its zoneList uses the short name
                /// ChallengeData.ChallengePersonalItem.ZoneData, which resolves because the row is
                /// nested inside ChallengeData.
                /// </summary>
                [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ChallengePersonalItem")]
                public class ChallengePersonalItem : global::ProtoBuf.IExtensible
                {
                    private int _value;
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                    public int value
                    {
                        get { return _value; }
                        set { _value = value; }
                    }

                    private GiveItem _reward;
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "reward", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
                    public GiveItem reward
                    {
                        get { return _reward; }
                        set { _reward = value; }
                    }

                    /// <summary>
                    /// Repeated ZoneData messages under tag 3. Each zone is its own message because
                    /// a repeated field cannot hold another repeated field directly, so a list of
                    /// int lists needs this wrapper.
                    /// </summary>
                    private readonly List<ChallengeData.ChallengePersonalItem.ZoneData> _zoneList = new List<ChallengeData.ChallengePersonalItem.ZoneData>();
                    [global::ProtoBuf.ProtoMember(3, Name = "zoneList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public List<ChallengeData.ChallengePersonalItem.ZoneData> zoneList
                    {
                        get { return _zoneList; }
                    }

                    /// <summary>
                    /// Int image reference under tag 4, default 0 and omitted when 0, encoded as a
                    /// plain varint like the other ids.
                    /// </summary>
                    private int _image;
                    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                    public int image
                    {
                        get { return _image; }
                        set { _image = value; }
                    }

                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }


                    /// <summary>
                    /// Wrapper that holds one group of level ids. For example, zoneList with two
                    /// zones [3,4] and [7] keeps the grouping, which a single flat int list could
                    /// not.
                    /// </summary>
                    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ZoneData")]
                    public class ZoneData : global::ProtoBuf.IExtensible
                    {
                        /// <summary>
                        /// The member is not marked packed, so each int is written under tag 1 as
                        /// its own varint entry. Levels 3 and 4 produce two tag-value pairs, and
                        /// duplicates and their order are kept exactly.
                        /// </summary>
                        private readonly List<int> _levels = new List<int>();
                        [global::ProtoBuf.ProtoMember(1, Name = "levels", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        public List<int> levels
                        {
                            get { return _levels; }
                        }

                        private global::ProtoBuf.IExtension extensionObject;
                        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                    }

                }

                /// <summary>
                /// One row of the world table: an int value and a GiveItem reward. It has the same
                /// shape as the personal row, without the zones or the image.
                /// </summary>
                [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ChallengeWorlditem")]
                public class ChallengeWorlditem : global::ProtoBuf.IExtensible
                {
                    private int _value;
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
                    public int value
                    {
                        get { return _value; }
                        set { _value = value; }
                    }

                    /// <summary>
                    /// Optional reward message under tag 2. It is null when absent, so callers must
                    /// check it before reading any item data.
                    /// </summary>
                    private GiveItem _reward;
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "reward", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
                    public GiveItem reward
                    {
                        get { return _reward; }
                        set { _reward = value; }
                    }

                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }


                }

            }

        }
        
        /// <summary>
        /// One playable entry in an act: its id, a stamina int, an override flag, three separate
        /// cost ints, a point value, a tag and a type. Every field is an int or bool with default
        /// zero or false, so an all-default entry serializes to an empty message.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelDetail")]
        public class LevelDetail : global::ProtoBuf.IExtensible
        {
            private int _id;
            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Int under tag 2, encoded as a plain varint, with 0 as the default and not written.
            /// </summary>
            private int _stamina;
            [ProtoMember(2, IsRequired = false, Name = "stamina", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int stamina
            {
                get { return _stamina; }
                set { _stamina = value; }
            }
            /// <summary>
            /// The flag and the three cost fields that follow are stored independently. Nothing in
            /// this class reads isOverrideCost when the costs are set or read, so how the flag
            /// bears on the costs is up to the consuming code.
            /// </summary>
            private bool _isOverrideCost;
            [ProtoMember(3, IsRequired = false, Name = "isOverrideCost", DataFormat = DataFormat.Default), DefaultValue(default(bool))]
            public bool isOverrideCost
            {
                get { return _isOverrideCost; }
                set { _isOverrideCost = value; }
            }
            private int _costCoin;
            [ProtoMember(4, IsRequired = false, Name = "costCoin", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int costCoin
            {
                get { return _costCoin; }
                set { _costCoin = value; }
            }

            private int _costSoul;
            [ProtoMember(5, IsRequired = false, Name = "costSoul", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int costSoul
            {
                get { return _costSoul; }
                set { _costSoul = value; }
            }

            private int _costCrystal;
            [ProtoMember(6, IsRequired = false, Name = "costCrystal", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int costCrystal
            {
                get { return _costCrystal; }
                set { _costCrystal = value; }
            }

            /// <summary>
            /// Like the costs, point is an unchecked int. Negative values are accepted and cost ten
            /// bytes each under TwosComplement.
            /// </summary>
            private int _point;
            [ProtoMember(7, IsRequired = false, Name = "point", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int point
            {
                get { return _point; }
                set { _point = value; }
            }
            /// <summary>
            /// tag (field 8) and type (field 9) are both free integers without an enum here. The
            /// property named tag is unrelated to protobuf wire tags.
            /// </summary>
            private int _tag;
            [ProtoMember(8, IsRequired = false, Name = "tag", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            private int _type;
            [ProtoMember(9, IsRequired = false, Name = "type", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// A time window for an act. It holds an on/off state, a mode, a float value, split start
        /// and end date-time parts, a list of events, a duration in hours and minutes, and an
        /// integer timezone. All date parts are separate ints, so nothing here builds or checks a
        /// DateTime.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelActTrigger")]
        public class LevelActTrigger : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The values of mode: the kind of time window the trigger opens.
            /// </summary>
            public enum TriggerMode
            {
                /// <summary>
                /// Enum values start at 1. The mode property below is an int whose default is 0,
                /// which matches no member, so an unset mode cannot be read as a valid TriggerMode
                /// without handling that case.
                /// </summary>
                ONLY_ONE_TIME = 1,
                EVERYDAY = 2,
                WEEK = 3,
                MONTH = 4,
            }

            /// <summary>
            /// Bool under tag 1 that is written only when true. Triggers in the false state still
            /// keep all their other fields when serialized.
            /// </summary>
            private bool _state;
            [ProtoMember(1, IsRequired = false, Name = "state", DataFormat = DataFormat.Default), DefaultValue(default(bool))]
            public bool state
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// Held as an int, not as TriggerMode, so the wire carries the raw number and any
            /// value, including ones outside 1 to 4, round-trips. Callers cast with
            /// (TriggerMode)mode.
            /// </summary>
            private int _mode;
            [ProtoMember(2, IsRequired = false, Name = "mode", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int mode
            {
                get { return _mode; }
                set { _mode = value; }
            }
            /// <summary>
            /// Float with FixedSize encoding, four bytes when non-zero. This type gives it no unit
            /// or meaning.
            /// </summary>
            private float _value;
            [ProtoMember(3, IsRequired = false, Name = "value", DataFormat = DataFormat.FixedSize), DefaultValue(default(float))]
            public float value
            {
                get { return _value; }
                set { _value = value; }
            }
            /// <summary>
            /// Start components (tags 4 to 8) are raw ints with no range check. A startMonth of 0
            /// or 13 is stored and restored as written, and any check belongs to the code that
            /// assembles them into a time.
            /// </summary>
            private int _startYear;
            [ProtoMember(4, IsRequired = false, Name = "startYear", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int startYear
            {
                get { return _startYear; }
                set { _startYear = value; }
            }
            private int _startMonth;
            [ProtoMember(5, IsRequired = false, Name = "startMonth", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int startMonth
            {
                get { return _startMonth; }
                set { _startMonth = value; }
            }
            private int _startDay;
            [ProtoMember(6, IsRequired = false, Name = "startDay", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int startDay
            {
                get { return _startDay; }
                set { _startDay = value; }
            }
            private int _startHours;
            [ProtoMember(7, IsRequired = false, Name = "startHours", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int startHours
            {
                get { return _startHours; }
                set { _startHours = value; }
            }
            private int _startMinutes;
            [ProtoMember(8, IsRequired = false, Name = "startMinutes", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int startMinutes
            {
                get { return _startMinutes; }
                set { _startMinutes = value; }
            }
            /// <summary>
            /// End components (tags 9 to 13) mirror the start fields one for one. Nothing here
            /// ensures that the end comes after the start.
            /// </summary>
            private int _endYear;
            [ProtoMember(9, IsRequired = false, Name = "endYear", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int endYear
            {
                get { return _endYear; }
                set { _endYear = value; }
            }
            private int _endMonth;
            [ProtoMember(10, IsRequired = false, Name = "endMonth", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int endMonth
            {
                get { return _endMonth; }
                set { _endMonth = value; }
            }
            private int _endDay;
            [ProtoMember(11, IsRequired = false, Name = "endDay", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int endDay
            {
                get { return _endDay; }
                set { _endDay = value; }
            }
            private int _endHours;
            [ProtoMember(12, IsRequired = false, Name = "endHours", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int endHours
            {
                get { return _endHours; }
                set { _endHours = value; }
            }
            private int _endMinutes;
            [ProtoMember(13, IsRequired = false, Name = "endMinutes", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int endMinutes
            {
                get { return _endMinutes; }
                set { _endMinutes = value; }
            }
            /// <summary>
            /// Events attached to the trigger under tag 14, each a type and float value pair, kept
            /// in list order.
            /// </summary>
            private readonly List<LevelFlowContent.LevelActTriggerEvent> _events = new List<LevelFlowContent.LevelActTriggerEvent>();
            [ProtoMember(14, Name = "events", DataFormat = DataFormat.Default)]
            public List<LevelFlowContent.LevelActTriggerEvent> events { get { return _events; } }

            /// <summary>
            /// durationHours and durationMinutes are stored separately, with no carry between them.
            /// For example, 1 hour and 90 minutes stays as 1 and 90 rather than being turned into 2
            /// and 30.
            /// </summary>
            private int _durationHours;
            [ProtoMember(15, IsRequired = false, Name = "durationHours", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int durationHours
            {
                get { return _durationHours; }
                set { _durationHours = value; }
            }
            private int _durationMinutes;
            [ProtoMember(16, IsRequired = false, Name = "durationMinutes", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int durationMinutes
            {
                get { return _durationMinutes; }
                set { _durationMinutes = value; }
            }
            /// <summary>
            /// Plain int under tag 17. Because the encoding is TwosComplement rather than zigzag, a
            /// negative offset such as -5 takes ten bytes, while +8 takes one.
            /// </summary>
            private int _timezone;
            [ProtoMember(17, IsRequired = false, Name = "timezone", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int timezone
            {
                get { return _timezone; }
                set { _timezone = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Small type/value pair used in LevelActTrigger.events. type is an unconstrained int and
        /// value a four-byte fixed float, both omitted when zero.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelActTriggerEvent")]
        public class LevelActTriggerEvent : global::ProtoBuf.IExtensible
        {
            private int _type;
            [ProtoMember(1, IsRequired = false, Name = "type", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private float _value;
            [ProtoMember(2, IsRequired = false, Name = "value", DataFormat = DataFormat.FixedSize), DefaultValue(default(float))]
            public float value
            {
                get { return _value; }
                set { _value = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Four ids that locate one level in the static tree: land, faction, act and level. They
        /// are used in the root progress list and as the endpoints of UnlockLevel. Zero is the
        /// default for each and is not written, so a position made only of zeros serializes to an
        /// empty message.
        /// </summary>
        [Serializable, ProtoContract(Name = "LevelProgress")]
        public class LevelProgress : global::ProtoBuf.IExtensible
        {
            private int _landID;
            [ProtoMember(1, IsRequired = false, Name = "landID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int landID
            {
                get { return _landID; }
                set { _landID = value; }
            }

            private int _factionID;
            [ProtoMember(2, IsRequired = false, Name = "factionID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int factionID
            {
                get { return _factionID; }
                set { _factionID = value; }
            }

            private int _actID;
            [ProtoMember(3, IsRequired = false, Name = "actID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int actID
            {
                get { return _actID; }
                set { _actID = value; }
            }

            private int _levelID;
            [ProtoMember(4, IsRequired = false, Name = "levelID", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
            public int levelID
            {
                get { return _levelID; }
                set { _levelID = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Pairs a source LevelProgress with a target LevelProgress under tags 1 and 2. Either end
        /// can be null, since both default to null and are dropped on write, so readers must check
        /// both.
        /// </summary>
        [Serializable, ProtoContract(Name = "UnlockLevel")]
        public class UnlockLevel : global::ProtoBuf.IExtensible
        {
            private LevelFlowContent.LevelProgress _source;
            [ProtoMember(1, IsRequired = false, Name = "source", DataFormat = DataFormat.Default), DefaultValue(null)]
            public LevelFlowContent.LevelProgress source
            {
                get { return _source; }
                set { _source = value; }
            }

            private LevelFlowContent.LevelProgress _target;
            [ProtoMember(2, IsRequired = false, Name = "target", DataFormat = DataFormat.Default), DefaultValue(null)]
            public LevelFlowContent.LevelProgress target
            {
                get { return _target; }
                set { _target = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Root int under tag 4, placed here in the source after the nested types. Its unit is not
        /// defined in this file, and as a non-zigzag varint a negative value would take ten bytes.
        /// </summary>
        private int _challengeLastTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "challengeLastTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int challengeLastTime
        {
            get { return _challengeLastTime; }
            set { _challengeLastTime = value; }
        }


        /// <summary>
        /// Root list under tag 3 of LevelProgress positions. Each entry is a separate message, and
        /// duplicates are kept as given.
        /// </summary>
        private readonly List<LevelFlowContent.LevelProgress> _progress = new List<LevelFlowContent.LevelProgress>();
        [ProtoMember(3, Name = "progress", DataFormat = DataFormat.Default)]
        public List<LevelFlowContent.LevelProgress> progress { get { return _progress; } }

        /// <summary>
        /// Root list under tag 5 of source/target unlock pairs, appended to on deserialization like
        /// the other readonly lists.
        /// </summary>
        private readonly List<LevelFlowContent.UnlockLevel> _unlockList = new List<LevelFlowContent.UnlockLevel>();
        [ProtoMember(5, Name = "unlockList", DataFormat = DataFormat.Default)]
        public List<LevelFlowContent.UnlockLevel> unlockList { get { return _unlockList; } }

        /// <summary>
        /// Extension slot of the root message. Because each nested class has its own, unknown
        /// fields are kept at the level where they were read.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

}
