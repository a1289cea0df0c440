using System;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// A LocalizationComponent whose text and font keys go through handlers that a scene sets for
	/// all of its components (the story scene reads its subtitles from SimpleLocalization). Without
	/// a handler, the keys go to SSLocalization and SSFontManager as usual.
	/// </summary>
	public class SimpleLocalizationComponent : LocalizationComponent
	{
		public static Func<string, Font> FontKeyHandler;
		public static Func<string, string> TextKeyHandler;

		protected override Font GetFont(string key)
		{
			if (null != FontKeyHandler)
			{
				return FontKeyHandler(key);
			}

			return base.GetFont(key);
		}

		protected override string GetString(string key)
		{
			if (null != TextKeyHandler)
			{
				return TextKeyHandler(key);
			}

			return base.GetString(key);
		}
	}
}
