/*
 * Describes the shared content header as a protobuf-net contract: id, type and name are fields 1,
 * 2 and 3, each with a field default. The IExtensible member lets protobuf-net keep data under
 * field numbers this contract does not declare.
 */
using System;
using ProtoBuf;

namespace GalriVo.Inverse
{
	/// <summary>
	/// The common header of every content table: its id, its table type and its name.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BaseContent")]
	public class BaseContent : global::ProtoBuf.IExtensible
	{
		private int _id = default(int);
		private ContentType _type = default(ContentType);
		private string _name = string.Empty;
		public BaseContent()
		{
		}

		/// <summary>
		/// TwosComplement writes id as a plain varint, not zigzag. A zero id matches DefaultValue,
		/// so it may be left off the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(ContentType))]
		public ContentType type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// An empty name matches DefaultValue and may be omitted. Because of the field initializer,
		/// an omitted name reads back as empty, not null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Extensible.GetExtensionObject creates extensionObject only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
