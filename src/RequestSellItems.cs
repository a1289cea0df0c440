/*
 * Requests selling several items at once, copying each GUID from the given list into the sell
 * schema, in order, at construction.
 */
using System.Collections.Generic;
using GalriVo.Utility;

namespace GalriVo.Inverse
{
	public class RequestSellItems : RequestPacket
	{
		private RequestSellItemSchema m_Data = new RequestSellItemSchema();
		
		public RequestSellItems(List<ulong> GUIDs)
		{
			// An empty list sends an empty item list.
			foreach (ulong current in GUIDs)
			{
				this.m_Data.ItemList.Add(current);
			}
		}

		protected override byte[] GetPacketData()
		{
			return Serializer.Serialize<RequestSellItemSchema>(this.m_Data);
		}

		protected override uint GetPacketID()
		{
			return 1025u;
		}
	}
}
