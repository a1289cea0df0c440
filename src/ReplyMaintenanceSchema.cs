/*
 * Protobuf-net message with one optional text message in field 1. An extension slot preserves any
 * fields the contract does not declare.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyMaintenanceSchema")]
	public class ReplyMaintenanceSchema : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Initialized to "" to match the DefaultValue. An empty message is therefore not written,
		/// and a missing field reads back as empty rather than null.
		/// </summary>
		private string _Message = string.Empty;
		
		public ReplyMaintenanceSchema()
		{
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[global::System.ComponentModel.DefaultValue(""), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="Message", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string Message
		{
			get
			{
				return this._Message;
			}
			set
			{
				this._Message = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
