/*
 * Protobuf-net message with a single boolean result in field 1 and an extension slot for
 * undeclared fields.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyReceiptVerifySchema")]
	public class ReplyReceiptVerifySchema : global::ProtoBuf.IExtensible
	{
		private bool _Success;
		
		public ReplyReceiptVerifySchema()
		{
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Because false is the declared default, a false result is never written. A reader sees
		/// false whether the sender set it explicitly or left the field out.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(default(bool)), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="Success", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool Success
		{
			get
			{
				return this._Success;
			}
			set
			{
				this._Success = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
