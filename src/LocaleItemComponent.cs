/*
 * One selectable entry in a language list, made of a background, a toggle image, a label and a
 * Toggle. Each setter does nothing, and each getter returns an empty string or false, when its
 * reference is unassigned. Locale is a public string kept on the item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	/// <summary>
	/// 多语言
	/// </summary>
    public class LocaleItemComponent : UnityEngine.MonoBehaviour
    {
		public string Locale;
		[SerializeField]
		protected Image m_Background;
		[SerializeField]
		protected Image m_ToggleImage;
		[SerializeField]
		protected Text m_Label;
		[SerializeField]
		protected Toggle m_ToggleObject;

		public void SetBackground(Sprite sprite)
		{
			if(m_Background != null)
			{
				m_Background.sprite = sprite;
			}
		}

		public void SetToggleImage(Sprite sprite)
		{
			if(m_ToggleImage != null)
			{
				m_ToggleImage.sprite = sprite;
			}
		}

		public void SetLabel(string text)
		{
			if(m_Label != null)
			{
				m_Label.text = text;
			}
		}

		public string GetLabel()
		{
			if(m_Label != null)
			{
				return m_Label.text;
			}
			return string.Empty;
		}

		/// <summary>
		/// Items sharing one ToggleGroup are mutually exclusive, so switching one on switches the
		/// others off.
		/// </summary>
		public void SetToggleGroup(ToggleGroup toggleGroup)
		{
			if(m_ToggleObject != null)
			{
				m_ToggleObject.group = toggleGroup;
			}
		}

		public void Toggle(bool toggle)
		{
			if(m_ToggleObject != null)
			{
				// Setting isOn to a new value fires the Toggle's onValueChanged listeners.
				m_ToggleObject.isOn = toggle;
			}
		}

		public bool GetToggle()
		{
			if(m_ToggleObject != null)
			{
				return m_ToggleObject.isOn;
			}
			return false;
		}
    }
}
