/*
 * Defines protobuf-net message contracts for localization tables, reward packs and mail, scene,
 * skill and sound content, and store banners. The classes hold state only and have no behaviour
 * beyond property access. Data nests by reference: LocalizationContent owns lists of
 * LocalizationRow, RewardMail holds one RewardItemPack that owns a list of RewardItemDefine, and
 * several content classes wrap a BaseContent message. The wire identity of every field is its
 * ProtoMember tag number, so tags must stay fixed for stored or sent data to keep reading back.
 * Collections are get-only, so both callers and the deserializer fill them through Add on the list
 * the getter returns, and each class keeps unrecognised fields through IExtensible so they survive
 * a read-then-write round trip.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
	/// <summary>
	/// One localization key with a list of strings, kept in the order they were added or read.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocalizationRow")]
	public class LocalizationRow : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// Initialised to string.Empty to match the DefaultValue("") below. protobuf-net skips
		/// writing a value equal to the declared default, and a missing field leaves this
		/// initialiser in place, so the two must agree or an empty id would read back differently
		/// from how it was written.
		/// </summary>
		private string _id = string.Empty;
		/// <summary>
		/// Readonly and get-only, so deserialization adds each repeated value to this same list.
		/// Reading into an instance that already has values appends rather than replaces, and an
		/// empty list writes no field at all.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _values = new global::System.Collections.Generic.List<string>();
		public LocalizationRow()
		{
		}
	
		/// <summary>
		/// Tag 1 is the field's identity on the wire and the Name appears only in generated schema
		/// text, so renaming the property changes no encoded data but renumbering breaks existing
		/// data.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Repeated fields have no single default, so there is no DefaultValue or IsRequired here;
		/// each string is written as its own tag-2 entry, in list order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> values
		{
			get { return _values; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. protobuf-net calls it to hold tags it has no member for: with createIfMissing
		/// false it returns the existing store or null, and with true it allocates one into
		/// extensionObject on first use.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Localization bundle made of a BaseContent header, a list of language strings, and four
	/// LocalizationRow tables kept apart by tags 3 to 6, so a row's table is known only from the
	/// list it sits in.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocalizationContent")]
	public  class LocalizationContent : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// Nested message that is null until assigned. A null reference is not written, and when
		/// tag 1 is absent from the input it stays null, so readers must check it before use.
		/// </summary>
		private BaseContent _baseContent = null;
		/// <summary>
		/// Like every list in this class, this one is never null; it starts empty and is filled in
		/// place.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _languages = new global::System.Collections.Generic.List<string>();
		private readonly global::System.Collections.Generic.List<LocalizationRow> _fonts = new global::System.Collections.Generic.List<LocalizationRow>();
		private readonly global::System.Collections.Generic.List<LocalizationRow> _locUI = new global::System.Collections.Generic.List<LocalizationRow>();
		private readonly global::System.Collections.Generic.List<LocalizationRow> _locContent = new global::System.Collections.Generic.List<LocalizationRow>();
		private readonly global::System.Collections.Generic.List<LocalizationRow> _locMessage = new global::System.Collections.Generic.List<LocalizationRow>();
		public LocalizationContent()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(BaseContent))]
		public BaseContent baseContent
		{
			get { return _baseContent; }
			set { _baseContent = value; }
		}
		[global::ProtoBuf.ProtoMember(2, Name=@"languages", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> languages
		{
			get { return _languages; }
		}

		/// <summary>
		/// Font entries reuse the row type of the text tables, so each one is an id with a list of
		/// strings.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name=@"fonts", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<LocalizationRow> fonts
		{
			get { return _fonts; }
		}

		[global::ProtoBuf.ProtoMember(4, Name=@"locUI", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<LocalizationRow> locUI
		{
			get { return _locUI; }
		}

		[global::ProtoBuf.ProtoMember(5, Name=@"locContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<LocalizationRow> locContent
		{
			get { return _locContent; }
		}

		[global::ProtoBuf.ProtoMember(6, Name=@"locMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<LocalizationRow> locMessage
		{
			get { return _locMessage; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One reward entry, an item id with a count. Both default to 0, so a zero value is omitted on
	/// the wire and still reads back as 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardItemDefine")]
	public  class RewardItemDefine : global::ProtoBuf.IExtensible
	{
		
		private int _id;
		private int _amount;
		public RewardItemDefine()
		{
		}
	
		/// <summary>
		/// TwosComplement stores the int as a standard varint. Small non-negative values take one
		/// or two bytes, while any negative value, -1 for example, takes ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Reward bundle of three counters plus an item list. Fields are matched by tag, not by
	/// declaration order, so declaring itemList (tag 4) before crystal (tag 3) has no effect on
	/// reading.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardItemPack")]
	public class RewardItemPack : global::ProtoBuf.IExtensible
	{
	
		
		/// <summary>
		/// Each counter defaults to 0 and a 0 is not written, so a pack with only coin set
		/// serializes just tag 1 plus whatever itemList holds.
		/// </summary>
		private int _coin = default(int);
		private int _soul = default(int);
		/// <summary>
		/// Reading appends new RewardItemDefine instances here. Two entries with the same id stay
		/// as separate entries and are not merged.
		/// </summary>
		private readonly global::System.Collections.Generic.List<RewardItemDefine> _itemList = new global::System.Collections.Generic.List<RewardItemDefine>();
		private int _crystal = default(int);
		public RewardItemPack()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int coin
		{
			get { return _coin; }
			set { _coin = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"soul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int soul
		{
			get { return _soul; }
			set { _soul = value; }
		}
		[global::ProtoBuf.ProtoMember(4, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<RewardItemDefine> itemList
		{
			get { return _itemList; }
		}
	
		/// <summary>
		/// Tags 1 to 4 are taken, so a new field needs an unused number and must not reuse any of
		/// these.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int crystal
		{
			get { return _crystal; }
			set { _crystal = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Mail message carrying a title, a body and an optional reward pack.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardMail")]
	public class RewardMail : global::ProtoBuf.IExtensible
	{
		private string _mailTitle = string.Empty;
		private string _mailContent = string.Empty;
		/// <summary>
		/// Unlike the string fields, this one starts null, so a mail read without tag 3 has a null
		/// data and no reward pack.
		/// </summary>
		private RewardItemPack _data;
		public RewardMail()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mailTitle", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string mailTitle
		{
			get { return _mailTitle; }
			set { _mailTitle = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mailContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string mailContent
		{
			get { return _mailContent; }
			set { _mailContent = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(RewardItemPack))]
		public RewardItemPack data
		{
			get { return _data; }
			set { _data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Scene entry pairing a BaseContent header with an effect string and an image id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SceneContent")]
	public  class SceneContent : global::ProtoBuf.IExtensible
	{
		
		private BaseContent _baseContent = null;
		private string _effect = string.Empty;
		private int _imageID = default(int);
		public SceneContent()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(BaseContent))]
		public BaseContent baseContent
		{
			get { return _baseContent; }
			set { _baseContent = value; }
		}
		/// <summary>
		/// Tag 3 although it is declared before imageID (tag 2). Moving declarations has no effect
		/// on reading, but swapping the numbers would make old data land in the wrong property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"effect", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string effect
		{
			get { return _effect; }
			set { _effect = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"imageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int imageID
		{
			get { return _imageID; }
			set { _imageID = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Effect, sound and image ids for a skill and its buff, plus two bool flags. The flags are
	/// stored independently, and nothing in this class stops the id fields from holding values
	/// while a flag is false.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillEffectProperty")]
	public class SkillEffectProperty : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// A bool with DataFormat.Default is written as a varint 0 or 1. false equals the declared
		/// default, so it is never written.
		/// </summary>
		private bool _isSetSkill = default(bool);
		private int _skillEffectID = default(int);
		private int _skillSoundID = default(int);
		private bool _isSetBuff = default(bool);
		private int _buffEffectID = default(int);
		private int _buffSoundID = default(int);
		private int _buffImageID = default(int);
		/// <summary>
		/// A plain int, so no range is enforced here; any int read from the wire is stored as it
		/// is.
		/// </summary>
		private int _buffMode = default(int);
		public SkillEffectProperty()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isSetSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isSetSkill
		{
			get { return _isSetSkill; }
			set { _isSetSkill = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillEffectID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillEffectID
		{
			get { return _skillEffectID; }
			set { _skillEffectID = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillSoundID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillSoundID
		{
			get { return _skillSoundID; }
			set { _skillSoundID = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isSetBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isSetBuff
		{
			get { return _isSetBuff; }
			set { _isSetBuff = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"buffEffectID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffEffectID
		{
			get { return _buffEffectID; }
			set { _buffEffectID = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"buffSoundID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffSoundID
		{
			get { return _buffSoundID; }
			set { _buffSoundID = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"buffImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffImageID
		{
			get { return _buffImageID; }
			set { _buffImageID = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"buffMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int buffMode
		{
			get { return _buffMode; }
			set { _buffMode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Wraps only a BaseContent, so an instance with no baseContent serializes to an empty message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillImageContent")]
	public class SkillImageContent : global::ProtoBuf.IExtensible
	{
		
		private BaseContent _baseContent = null;
		public SkillImageContent()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(BaseContent))]
		public BaseContent baseContent
		{
			get { return _baseContent; }
			set { _baseContent = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same shape as SkillImageContent, one optional BaseContent at tag 1. The two differ only in
	/// contract name, which does not appear in the binary encoding.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SoundContent")]
	public class SoundContent : global::ProtoBuf.IExtensible
	{
		
		private BaseContent _baseContent = null;
		public SoundContent()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(BaseContent))]
		public BaseContent baseContent
		{
			get { return _baseContent; }
			set { _baseContent = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Store banner made of an image id and link data given by linkID and linkType, with isLinkItem
	/// kept as a separate flag.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreEvent")]
	public class StoreEvent : global::ProtoBuf.IExtensible
	{
		
		private int _image = default(int);
		private bool _isLinkItem = default(bool);
		private int _linkID = default(int);
		/// <summary>
		/// default(StoreEvent.Type) is 0, which no member of Type names, so a fresh StoreEvent
		/// holds 0 here. Because 0 equals the declared default it is not written, and an absent tag
		/// 4 also reads back as 0.
		/// </summary>
		private StoreEvent.Type _linkType = default(StoreEvent.Type);
		public StoreEvent()
		{
		}

		/// <summary>
		/// The store page a linked banner opens.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// These numbers are what goes on the wire, written as varints by the TwosComplement
			/// format on linkType. Renumbering a member would make stored values map to a different
			/// page.
			/// </summary>
			Iap = 1,
			Lottery = 2,
			Soul = 3,
			Crystal = 4,
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int image
		{
			get { return _image; }
			set { _image = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isLinkItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isLinkItem
		{
			get { return _isLinkItem; }
			set { _isLinkItem = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"linkID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int linkID
		{
			get { return _linkID; }
			set { _linkID = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"linkType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(StoreEvent.Type))]
		public StoreEvent.Type linkType
		{
			get { return _linkType; }
			set { _linkType = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
