/*
 * Protobuf-net message carrying a repeated list of MailContentSchema entries in field 1.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyMailSchema")]
	public class ReplyMailSchema : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The list is created once and exposed without a setter, so protobuf-net adds the decoded
		/// items into this same instance. If field 1 is absent, Content is empty rather than null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<MailContentSchema> _Content = new global::System.Collections.Generic.List<MailContentSchema>();
		
		public ReplyMailSchema()
		{
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[global::ProtoBuf.ProtoMember(1, Name="Content", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MailContentSchema> Content
		{
			get
			{
				return this._Content;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
