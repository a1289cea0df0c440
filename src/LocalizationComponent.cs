/*
 * Fills a sibling UI Text with the localized string for a text key and the font for a font key.
 * Both keys are serialized; Start applies whichever is set, and assigning either property applies
 * it at once.
 */
using UnityEngine;
using GalriVo.Utility;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
[RequireComponent(typeof(Text))]
public class LocalizationComponent : MonoBehaviour {

	[SerializeField]
	private string m_FontKey;

    [SerializeField]
    private string m_TextKey;

    private Text m_Text;

	/// <summary>
	/// The text changes only for a non-empty key, but the key is stored either way.
	/// </summary>
	public string TextKey {
		get {
			return m_TextKey;
		}
		set {
			if (!string.IsNullOrEmpty(value)) {
				Text.text = GetString(value);
			}
			m_TextKey = value;
		}
	}

	public string FontKey {
		get {
			return m_FontKey;
		}
		// An empty font key is ignored and the previous key is kept.
		set {
			if (!string.IsNullOrEmpty(value)) {
				m_FontKey = value;
				Text.font = GetFont(m_FontKey);
			}
		}
	}

	/// <summary>
	/// Fetches the Text component on first use and caches it.
	/// </summary>
	public Text Text {
		get {
			return null == m_Text ? m_Text = GetComponent<Text>() : m_Text;
		}
	}

	public Font Font {
		get {
			return Text.font;
		}
	}

	public string FontName {
		get {
			Font font = Font;
			return null != font ? font.name : string.Empty;
		}
	}

    protected virtual Font GetFont(string key)
    {
        return SSFontManager.GetFont(key);
    }

    protected virtual string GetString(string key)
    {
        return SSLocalization.Instance.GetString(key);
    }

    public string TextString
    {
    	get{ return Text.text;}
    }

	// Use this for initialization
	void Start () {
		if (!string.IsNullOrEmpty(TextKey)) {
			Text.text = GetString(TextKey);
		}
		if (!string.IsNullOrEmpty(m_FontKey)) {
			FontKey = m_FontKey;
		}
	}

	/// <summary>
	/// Reapplies both stored keys through their setters.
	/// </summary>
	public void ForceUpdate() {
		TextKey = TextKey;
		FontKey = FontKey;
	}

	/// <summary>
	/// Displays the raw key instead of its translation; ShowFontKey does the same with the font
	/// key.
	/// </summary>
	public void ShowTextKey() {
		Text.text = TextKey;
	}

	public void ShowFontKey() {
		Text.text = FontKey;
	}
}
}
