/*
 * Tags a UI object with a string ID and exposes its Button and CustomPointerEvent, looked up on
 * each read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class UIButtonID : MonoBehaviour
	{
		public string ButtonID;

		public Button Button
		{
			get { return GetComponent<Button>(); }
		}

		public CustomPointerEvent CustomPointerEvent
		{
			get { return GetComponent<CustomPointerEvent>(); }
		}
	}
}
