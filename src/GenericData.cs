/*
 * Defines protobuf-net message contracts for wave drop data and friend-list replies, holding data
 * and no logic. DetailFriendDataSchema is the shared record: ReplyFriendCollectionSchema,
 * ReplyFriendDataListSchema and ReplyFriendSearchSchema embed it, and it embeds
 * EquipmentDataSchema. Repeated fields are getter-only lists that deserialization fills in place.
 * Scalar defaults are declared so protobuf-net can leave unset values off the wire. Every class
 * keeps unrecognised fields in an extension object, so they survive a read-then-write round trip.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Wave information.
    /// </summary>
    [ProtoContract(Name = @"WaveInfoSchema")]
    [System.Serializable]
    public class WaveInfoSchema : IExtensible
    {
        /// <summary>
        /// Field number 1 is the wire identity, so renaming the property is harmless but changing
        /// the number breaks compatibility with existing data. Because the declared default is 0,
        /// an ID of 0 is not written and reads back as 0.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Readonly and exposed without a setter, so protobuf-net appends decoded entries to this
        /// existing list rather than replacing it. Deserializing into an already populated instance
        /// therefore adds to the old entries.
        /// </summary>
        private readonly List<Inverse.MonsterDropMapSchema> _MonsterDropMap = new List<Inverse.MonsterDropMapSchema>();
        /// <summary>
        /// Repeated field 2. An empty list writes nothing, and a missing field leaves the list
        /// empty rather than null.
        /// </summary>
        [ProtoMember(2, Name = @"MonsterDropMap", DataFormat = DataFormat.Default)]
        public List<Inverse.MonsterDropMapSchema> MonsterDropMap
        {
            get { return _MonsterDropMap; }
        }
        private uint _ID;
        /// <summary>
        /// Created lazily by the extension helper below and holds any fields whose numbers this
        /// contract does not declare.
        /// </summary>
        private IExtension extensionObject;
        #region IExtensible Members
        /// <summary>
        /// With createIfMissing false this may return null when no unknown fields were read. With
        /// true, it allocates and stores the extension in extensionObject through the ref argument.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Information of a detail friend
    /// </summary>
    [ProtoContract(Name = @"DetailFriendDataSchema")]
    [System.Serializable]
    public class DetailFriendDataSchema : IExtensible
    {
        /// <summary>
        /// Initialised to the same empty string as its DefaultValue, so a new instance serializes
        /// without this field and an absent field reads back as "".
        /// </summary>
        private string _PlayerID = "";
        [ProtoMember(1, IsRequired = false, Name = @"PlayerID", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private string _PlayerName = "";
        [ProtoMember(2, IsRequired = false, Name = @"PlayerName", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlayerName
        {
            get { return _PlayerName; }
            set { _PlayerName = value; }
        }
        /// <summary>
        /// TwosComplement writes a plain varint: a level of 5 takes one byte, while a negative int
        /// is sign-extended and takes ten bytes.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"PlayerLevel", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int PlayerLevel { get; set; }
        [ProtoMember(4, IsRequired = false, Name = @"UnitLevel", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int UnitLevel { get; set; }
        [ProtoMember(5, IsRequired = false, Name = @"ItemID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ItemID { get; set; }
        [ProtoMember(6, IsRequired = false, Name = @"UnlockSkillNumber", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int UnlockSkillNumber { get; set; }
        /// <summary>
        /// Stored as an unsigned 32-bit value. Its default of 0 means a zero time is omitted on
        /// write and cannot be told apart from an unset field on read.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name = @"LastLoginTime", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint LastLoginTime { get; set; }
        [ProtoMember(8, IsRequired = false, Name = @"EquipmentID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint EquipmentID { get; set; }
        [ProtoMember(9, IsRequired = false, Name = @"EquipmentLevel", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int EquipmentLevel { get; set; }
        /// <summary>
        /// Nested message field 10 whose default is null. A null value is not written, and a reply
        /// without this field leaves the property null, so readers must check before use.
        /// </summary>
        [ProtoMember(10, IsRequired = false, Name = @"EquipmentData", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(EquipmentDataSchema))]
        public EquipmentDataSchema EquipmentData { get; set; }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Reply friend collection
    /// </summary>
    [ProtoContract(Name = @"ReplyFriendCollectionSchema")]
    [System.Serializable]
    public class ReplyFriendCollectionSchema : IExtensible
    {
        /// <summary>
        /// FriendList, InvitedList and NonFriendList share the element type but use field numbers
        /// 1, 2 and 3. Each record is routed to its list by field number alone.
        /// </summary>
        private readonly List<Inverse.DetailFriendDataSchema> _FriendList = new List<Inverse.DetailFriendDataSchema>();
        [ProtoMember(1, Name = @"FriendList", DataFormat = DataFormat.Default)]
        public List<Inverse.DetailFriendDataSchema> FriendList
        {
            get { return _FriendList; }
        }

        private readonly List<Inverse.DetailFriendDataSchema> _InvitedList = new List<Inverse.DetailFriendDataSchema>();
        [ProtoMember(2, Name = @"InvitedList", DataFormat = DataFormat.Default)]
        public List<Inverse.DetailFriendDataSchema> InvitedList
        {
            get { return _InvitedList; }
        }

        private readonly List<Inverse.DetailFriendDataSchema> _NonFriendList = new List<Inverse.DetailFriendDataSchema>();
        [ProtoMember(3, Name = @"NonFriendList", DataFormat = DataFormat.Default)]
        public List<Inverse.DetailFriendDataSchema> NonFriendList
        {
            get { return _NonFriendList; }
        }

        /// <summary>
        /// Default 0, so a capacity of 0 is omitted and is indistinguishable from an unset field
        /// when read.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"MaxFriendNumber", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint MaxFriendNumber { get; set; }
        [ProtoMember(5, IsRequired = false, Name = @"FriendReward", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint FriendReward { get; set; }
        /// <summary>
        /// Repeated string field 6. Entries are length-prefixed UTF-8 strings appended in wire
        /// order, so duplicates and order are kept as received.
        /// </summary>
        private readonly List<string> _UsePlayerIDList = new List<string>();
        [ProtoMember(6, Name = @"UsePlayerIDList", DataFormat = DataFormat.Default)]
        public List<string> UsePlayerIDList
        {
            get { return _UsePlayerIDList; }
        }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Reply friend data list.
    /// </summary>
    [ProtoContract(Name = @"ReplyFriendDataListSchema")]
    [System.Serializable]
    public class ReplyFriendDataListSchema : IExtensible
    {
        /// <summary>
        /// Typed by the nested TagType of RequestFriendList, encoded as a varint, with default(...)
        /// as its omitted value.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Tag", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(RequestFriendList.TagType))]
        public RequestFriendList.TagType Tag { get; set; }
        /// <summary>
        /// Holds the records that accompany Tag. Like the other lists, it is filled in place and is
        /// empty, not null, when absent.
        /// </summary>
        private readonly List<Inverse.DetailFriendDataSchema> _DataList = new List<Inverse.DetailFriendDataSchema>();
        [ProtoMember(2, Name = @"DataList", DataFormat = DataFormat.Default)]
        public List<Inverse.DetailFriendDataSchema> DataList
        {
            get { return _DataList; }
        }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Reply friend get by player id
    /// </summary>
    [ProtoContract(Name = @"ReplyFriendByPlayerIDSchema")]
    [System.Serializable]
    public class ReplyFriendByPlayerIDSchema : IExtensible
    {
        /// <summary>
        /// Uses the TagType nested in ReplyFriendOperationByPlayerID, not the one in
        /// RequestFriendList used above. The two fields with number 1 are not interchangeable
        /// types.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"Tag", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ReplyFriendOperationByPlayerID.TagType))]
        public ReplyFriendOperationByPlayerID.TagType Tag { get; set; }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Reply friend search information result
    /// </summary>
    [ProtoContract(Name = @"ReplyFriendSearchSchema")]
    [System.Serializable]
    public class ReplyFriendSearchSchema : IExtensible
    {
        /// <summary>
        /// Single nested record. It stays null unless the message carries field 1, and a null value
        /// is skipped on write.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"FriendData", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(DetailFriendDataSchema))]
        public DetailFriendDataSchema FriendData { get; set; }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }

    /// <summary>
    /// Reply player id list.
    /// </summary>
    [ProtoContract(Name = @"ReplyFriendUsePlayerIDSchema")]
    [System.Serializable]
    public class ReplyFriendUsePlayerIDSchema : IExtensible
    {
        /// <summary>
        /// Only field of this message. An empty list serializes to an empty payload apart from any
        /// stored extension fields.
        /// </summary>
        private readonly List<string> _PlayerIDList = new List<string>();
        [ProtoMember(1, Name = @"PlayerIDList", DataFormat = DataFormat.Default)]
        public List<string> PlayerIDList
        {
            get { return _PlayerIDList; }
        }
        private IExtension extensionObject;
        #region IExtensible Members
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
        #endregion
    }
}
