/*
 * Requests locking or unlocking one item: the GUID and flag are fixed at construction and copied
 * into a new lock schema each time the payload is built.
 */
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestLockItem : RequestPacket
	{
		#region Property
		public bool IsLock
		{
			get;
			private set;
		}
	
		public ulong GUID
		{
			get;
			private set;
		}
		#endregion
		public RequestLockItem(ulong guid, bool isLock)
		{
			this.GUID = guid;
			this.IsLock = isLock;
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestItemLockSchema>(new RequestItemLockSchema
			{
				Lock = this.IsLock,
				GUID = this.GUID
			});
		}

		protected override uint GetPacketID()
		{
			return 1026u;
		}
	}
}
