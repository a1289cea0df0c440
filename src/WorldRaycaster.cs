/*
 * Provides a UI raycaster whose sort priority comes from a public field, plus a static helper that
 * sets that field on a canvas found by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class WorldRaycaster : GraphicRaycaster {

		public int SortOrder = 0;
		
		public override int sortOrderPriority {
			get {
				return SortOrder;
			}
		}
		
		/// <summary>
		/// Does nothing when the name is empty, no object has that name, or the object has no
		/// WorldRaycaster.
		/// </summary>
		public static void SetCanvasOrder(string canvas, int order)
		{
			if (!string.IsNullOrEmpty(canvas)) 
			{
				GameObject obj = GameObject.Find(canvas);
				if (obj != null)
				{
					WorldRaycaster controller = obj.GetComponent<WorldRaycaster>();
					if (controller != null)
						controller.SortOrder = order;
				}
			}
		}
	}
}
