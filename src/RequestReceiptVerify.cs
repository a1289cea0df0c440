/*
 * Requests server verification of a purchase receipt, sending a platform number and the receipt as
 * a base64 string, both set once at construction.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestReceiptVerify : RequestPacket
	{
		public int PlatFromID
		{
			get;
			private set;
		}
	
		public string Base64StringReceipt
		{
			get;
			private set;
		}
		
		public RequestReceiptVerify(int platform, string base64StringReceipt)
		{
			this.PlatFromID = platform;
			this.Base64StringReceipt = base64StringReceipt;
		}

		protected override byte[] GetPacketData()
		{
			// The receipt string is passed through as given; nothing is decoded here.
			return Serializer.Serialize<RequestReceiptVerifySchema>(new RequestReceiptVerifySchema
			{
				Platform = this.PlatFromID,
				ReceiptData = this.Base64StringReceipt
			});
		}

		protected override uint GetPacketID()
		{
			return 2304u;
		}
	}
}
