/*
 * Applies a font, looked up by key from SSFontManager, to the sibling Text component on Start and
 * whenever Key is set. It can also swap the displayed text for the key and back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	[RequireComponent(typeof(Text))]
    public class TextFontLoaderComponent : MonoBehaviour
    {
        [SerializeField]
        private string m_Key;
		/// <summary>
		/// Empty or null values are ignored, keeping the previous key and font.
		/// </summary>
		public string Key { 
			get { 
				return m_Key; 
			}
            set {
				if (false == string.IsNullOrEmpty(value))
				{
					m_Key = value;
					Text.font = SSFontManager.GetFont (m_Key);	
				}
			}
		}
		private Text m_Text;
		private string m_OriginalText;
		private Text Text {
			get {
				if (null == m_Text) {
					m_Text = GetComponent<Text>();
				}
				return m_Text;
			}
		}
		public Font Font {
			get {
				return Text.font;
			}
		}
		public string FontName {
			get {
				var font = Font;
				if (null != font) {
					return font.name;
				}
				return string.Empty;
			}
		}
		void Start () {
			if (false == string.IsNullOrEmpty(Key)) {
				Text.font = SSFontManager.GetFont (Key);	
			}
		}

        /// <summary>
        /// Reassigns the key so the setter fetches the font again.
        /// </summary>
        public void ForceUpdate()
        {
            Key = Key;
        }

        /// <summary>
        /// A second call before ShowText stores the key as the original text.
        /// </summary>
        public void ShowKey()
        {
            m_OriginalText = Text.text;
            Text.text = Key;
        }

        public void ShowText()
        {
            if (false == string.IsNullOrEmpty(m_OriginalText))
            {
                Text.text = m_OriginalText;
            }
        }
    }
}
