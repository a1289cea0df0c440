/*
 * Protobuf-net message with a string code in field 1 and an unsigned remaining-time value in field
 * 2. Both fields are optional and fall back to their defaults when absent.
 */
using System;

namespace GalriVo.Inverse
{
	[Serializable, global::ProtoBuf.ProtoContract(Name="ReplyInheritCodeSchema")]
	public class ReplyInheritCodeSchema : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Starts as "" rather than null, matching the DefaultValue. A message read without field 1
		/// therefore still yields an empty string.
		/// </summary>
		private string _InheritCode = string.Empty;
		private uint _RemainTime;
		
		public ReplyInheritCodeSchema()
		{
		}

		/// <summary>
		/// Protobuf-net calls this to reach the store for undeclared fields. The ref lets the
		/// library assign a newly created store to extensionObject when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="InheritCode", DataFormat=global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
		public string InheritCode
		{
			get
			{
				return this._InheritCode;
			}
			set
			{
				this._InheritCode = value;
			}
		}

		/// <summary>
		/// Encoded as an unsigned varint. Zero is the declared default and is not written.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(default(uint)), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="RemainTime", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public uint RemainTime
		{
			get
			{
				return this._RemainTime;
			}
			set
			{
				this._RemainTime = value;
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
	}
}
