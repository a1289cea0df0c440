/*
 * Protobuf-net message reporting one signed progress value in field 1, with an extension slot for
 * fields the contract does not declare.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyLevelProgressUpdateSchema")]
	public class ReplyLevelProgressUpdateSchema : global::ProtoBuf.IExtensible
	{
		private int _Progress;
		
		public ReplyLevelProgressUpdateSchema()
		{
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// TwosComplement is a plain varint with no zigzag step, so small positive values take one
		/// byte. Any negative value, such as -1, is sign-extended to 64 bits and takes ten bytes. A
		/// value of 0 is omitted as the default.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="Progress", DataFormat=global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		public int Progress
		{
			get
			{
				return this._Progress;
			}
			set
			{
				this._Progress = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
