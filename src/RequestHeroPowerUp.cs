/*
 * Requests a power-up of one hero: the hero GUID becomes the target item, and each GUID in the
 * list is copied, in order, into the list of items to use.
 */
using System.Collections.Generic;
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestHeroPowerUp : RequestPacket
	{
		private RequestItemPowerUpSchema m_Data = new RequestItemPowerUpSchema();
	
		public RequestHeroPowerUp(ulong heroGUID, List<ulong> GUIDs)
		{
			this.m_Data.TargetItem = heroGUID;
			foreach (ulong current in GUIDs)
			{
				this.m_Data.UseItemList.Add(current);
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestItemPowerUpSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1027u;
		}
	}
}
