/*
 * A content piece for a promotion code page: it exposes the entered code and shows a localized
 * message. PromotionCode returns an empty string when no code text is assigned, and SetContentText
 * falls back to the raw text when the key has no entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PromotionCodeContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Text m_ContentText = null;

        [SerializeField]
        protected Text m_PromotionCodeText = null;

        public string PromotionCode
        {
            get
            {
                if (m_PromotionCodeText != null)
                {
                    return m_PromotionCodeText.text;
                }
                return string.Empty;
            }
        }

        public void SetContentText(string text)
        {
            if (m_ContentText != null)
            {
                string tmpText;
                if (!SSLocalization.Instance.TryGetString(text, out tmpText))
                    tmpText = text;
                m_ContentText.text = tmpText;
            }
        }
    }
}
