/*
 * Carries one unsigned crystal count as a protobuf-net message in field 1. An extension slot keeps
 * fields this contract does not declare, so they survive being read and written again.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyBagCrystalSchema")]
	public class ReplyBagCrystalSchema : global::ProtoBuf.IExtensible
	{
		private uint _Crystal;
		
		public ReplyBagCrystalSchema()
		{
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Written as a plain unsigned varint. A value of 0 equals the DefaultValue, so it is left
		/// off the wire and reads back as 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="Crystal", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(uint))]
		public uint Crystal
		{
			get
			{
				return this._Crystal;
			}
			set
			{
				this._Crystal = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
