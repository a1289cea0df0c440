/*
 * Exposes the player name label's text, or an empty string when no label is assigned. It also sets
 * a content label from a localization key, showing the key itself when no localized string exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace GalriVo.Inverse
{
    public class ChangeNameContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Text m_ContentText;
        [SerializeField]
        protected Text m_PlayerNameText;

        public string PlayerName
        {
            get {
                if (null != m_PlayerNameText)
                {
                    return m_PlayerNameText.text;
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
