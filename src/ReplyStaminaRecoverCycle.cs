/*
 * Protobuf-net message carrying one unsigned stamina recovery value in field 1. An extension slot
 * keeps undeclared fields so they survive re-serialization.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyStaminaRecoverCycle")]
	public class ReplyStaminaRecoverCycle : global::ProtoBuf.IExtensible
	{
		private uint _StaminaRecoverCycle;
		
		public ReplyStaminaRecoverCycle()
		{
		}

		/// <summary>
		/// The ref lets protobuf-net assign a newly created store to extensionObject the first time
		/// one is needed.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Encoded as an unsigned varint, so 300 takes two bytes. A value of 0 is the default and
		/// is skipped on write.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(default(uint)), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="StaminaRecoverCycle", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public uint StaminaRecoverCycle
		{
			get
			{
				return this._StaminaRecoverCycle;
			}
			set
			{
				this._StaminaRecoverCycle = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
