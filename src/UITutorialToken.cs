/*
 * On Start, records this GameObject in a static map keyed by TokenID, replacing any earlier entry
 * with that ID. A WeakReference holds it, so the map does not keep it alive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class UITutorialToken : MonoBehaviour
	{
		public static Dictionary<string, WeakReference> TokenList = new Dictionary<string, WeakReference>(2);

		public string TokenID = string.Empty;

		private void Start()
		{
			if (TokenList.TryGetValue(TokenID, out var _))
			{
				TokenList.Remove(TokenID);
			}
			TokenList.Add(TokenID, new WeakReference(base.gameObject));
		}
	}
}
