/*
 * Shows a button's highlight by setting its image alpha to 1 when focused and 0 otherwise. A
 * button marked as default registers itself in a static slot and starts focused, and a click
 * focuses the button and passes it to the parent MainMenuPage's ResetHighlighterState.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class ButtonHighlighter : MonoBehaviour 
	{
		bool m_IsFocused;
		public bool IsFocused
		{
			get
			{
				return m_IsFocused;
			}
			set
			{
				m_IsFocused = value;
				SetAlpha(m_IsFocused?1:0);
			}
		}

		public Image HighlightImage;
		public bool DefaultHighlight;

		MainMenuPage Page;
		public static ButtonHighlighter DefaultHighlightButton;


		void Start () 
		{
			if (DefaultHighlight)
			{
				DefaultHighlightButton = this;
				IsFocused = true;
			}

			Page = gameObject.GetComponentInParent<MainMenuPage>();
		}

		public void Reset()
		{
			IsFocused = false;
		}

		public void OnClick()
		{
			IsFocused = true;
			if (null != Page)
			{
				Page.ResetHighlighterState(this);
			}
		}

		/// <summary>
		/// Reapplies full alpha every frame while focused, so alpha changes made during Update
		/// cannot hide a focused highlight.
		/// </summary>
		public void LateUpdate()
		{
			if (IsFocused)
			{
				SetAlpha(1);
			}
		}

		private void SetAlpha(float alpha)
		{
			if (null != HighlightImage)
			{
				var tempColor = HighlightImage.color;
				tempColor.a = alpha;
				HighlightImage.color = tempColor;
			}
		}
	}
}
