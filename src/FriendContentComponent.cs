using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Body of the friend dialogs (invite, accept, delete): the player's leader hero, name and
    /// level, and the question text.
    /// </summary>
    public class FriendContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected Image m_HeroFace;

        [SerializeField]
        protected Text m_HeroLevel;

        [SerializeField]
        protected Text m_PlayerName;

        [SerializeField]
        protected Text m_PlayerLevel;

        [SerializeField]
        protected Text m_ContentText;

        public void UpdateUI(FriendInfo info)
        {
            if (info == null)
            {
                return;
            }

            UIImageFormat.UIImageGrounp imageGroup = new UIImageFormat.UIImageGrounp();
            imageGroup.Icon = m_HeroFace;
            UIImageFormat.UpdateImagesWithHeroInfo(info.LeaderHeroInfo, imageGroup);

            SetTexts(info.PlayerName, info.PlayerLevel, info.UnitLevel);
        }

        /// <summary>
        /// For the helper saved by game recovery, whose hero is known only by its icon name.
        /// </summary>
        public void UpdateUI(RecoverableGameData.FriendInfoSaveData info)
        {
            if (info == null)
            {
                return;
            }

            if (m_HeroFace != null)
            {
                m_HeroFace.gameObject.SetActive(!string.IsNullOrEmpty(info.LeaderImage));
                if (!string.IsNullOrEmpty(info.LeaderImage))
                {
                    ContentResLoadManager.Instance.LoadImage(info.LeaderImage, m_HeroFace, null);
                }
            }

            SetTexts(info.PlayerName, info.PlayerLevel, info.LeaderLevel);
        }

        /// <summary>
        /// A localization key is shown translated; any other text is shown as given.
        /// </summary>
        public void SetContentText(string text)
        {
            if (m_ContentText != null)
            {
                string localizedText;
                if (!SSLocalization.Instance.TryGetString(text, out localizedText))
                {
                    localizedText = text;
                }
                m_ContentText.text = localizedText;
            }
        }

        private void SetTexts(string playerName, int playerLevel, int heroLevel)
        {
            if (m_PlayerName != null)
            {
                m_PlayerName.text = playerName;
            }
            if (m_PlayerLevel != null)
            {
                m_PlayerLevel.text = playerLevel.ToString();
            }
            if (m_HeroLevel != null)
            {
                m_HeroLevel.text = string.Format("LV: {0}", heroLevel);
            }
        }
    }
}
