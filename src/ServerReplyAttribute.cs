/*
 * A marker attribute with no data, allowed once per class or interface and inherited by
 * subclasses.
 */
using System;

namespace GalriVo.Inverse
{
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	class ServerReplyAttribute : Attribute
	{

	}
}
