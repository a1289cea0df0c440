/*
 * Exposes the text of a player ID label and a code label, returning an empty string when a label
 * is unassigned. It also sets a content label from a localization key, showing the key itself when
 * no localized string is found; with no content label assigned, the call does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace GalriVo.Inverse
{
    public class ChangeDeviceContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Text m_ContentText;
        [SerializeField]
        protected Text m_PlayerIDText;
        [SerializeField]
        protected Text m_CodeText;
		public string PlayerID
        {
            get {
                if (null != m_PlayerIDText)
                {
                    return m_PlayerIDText.text;
                }
                return String.Empty;
            }
        }
		public string Code
		{
			get {
				if (null != m_CodeText)
				{
					return m_CodeText.text;
				}
				return String.Empty;
			}
		}
        public void SetContentText(string text)
        {
            if (null != m_ContentText)
            {
                string str;
                if (!SSLocalization.Instance.TryGetString(text, out str))
                {
                    str = text;
                }
                m_ContentText.text = str;
            }
        }
    }
}
