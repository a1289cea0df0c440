/*
 * Wraps a handler so that Notify fetches content of type T by id and type from ContentManager and
 * passes it on.
 */
using UnityEngine;

using System;

using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	// 加载表格数据
	internal class LoadContentData<T>
	{
		protected System.Action<T> m_Handler;
		
		public LoadContentData( System.Action<T> handler )
		{
			m_Handler = handler;
		}
		
		public void Notify( int id, int type )
		{
			if(m_Handler!=null)
			{
				T t = ContentManager.Instance.GetContent<T>(id, type);
				m_Handler(t);
			}
		}
	}
}
