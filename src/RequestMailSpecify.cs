/*
 * Requests an action on one mail by index, with the chosen action sent as the numeric value of the
 * Tag enum inside the schema.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestMailSpecify : RequestPacket
	{
		public enum TagDefine : int
		{
			MAIL_READ_SPECIFY = 1793,
			MAIL_DELETE_SPECIFY = 1794,
		}

		public uint Index;
		/// <summary>
		/// Left unset, this is 0, which matches neither defined tag value.
		/// </summary>
		public TagDefine Tag;
	
		public RequestMailSpecify()
		{
		}
		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestMailSpecifySchema>(new RequestMailSpecifySchema
			{
				Index = this.Index,
				Tag = (uint)this.Tag
			});
		}
		
		protected override uint GetPacketID()
		{
			return 1792u;
		}
	}
}
