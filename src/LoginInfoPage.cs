/*
 * Writes the current player's session and stats into Text children of m_InfoGroup when the page is
 * initialised, finding each by the name "<field>_value"; CloseDialog pops the page. Nothing is
 * written when there is no player info or no group, and "success" is always shown as "true".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class LoginInfoPage : UIPage
    {
        #region UI Handler

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            UpdateLoginInfo();
        }

        public void CloseDialog()
        {
            PageSystem.PopPage();
        }

        #endregion UI Handler


        private void UpdateLoginInfo()
        {
            PlayerInfo playerInfo = PlayerSystem.Instance.PlayerInfo;
            if (null != playerInfo && null != m_InfoGroup)
            {
                UpdateValue("success", "true");
                UpdateValue("sid", playerInfo.SessionID.ToString());
                UpdateValue("uuid", playerInfo.PrivateID);
                UpdateValue("player_id", playerInfo.PlayerID);
                UpdateValue("player_name", playerInfo.Name);
                UpdateValue("exp", playerInfo.Experience.ToString());
                UpdateValue("level", playerInfo.Level.ToString());
                UpdateValue("max_stamina", playerInfo.MaxStamina.ToString());
                UpdateValue("stamina", playerInfo.Stamina.ToString());
            }
        }

        private void UpdateValue(string nameField, string value)
        {
            // Example: nameField "level" looks for a direct child named "level_value"; a missing
            // child, or one without a Text, is skipped silently.
            var valueTransform = m_InfoGroup.transform.Find(nameField + "_value");
            if (null != valueTransform)
            {
                Text box = valueTransform.GetComponent<Text>();
                if (null != box)
                {
                    box.text = value;
                }
            }
        }

        [SerializeField]
        private GameObject m_InfoGroup;
        [SerializeField]
        private GameObject m_Close;
    }
}
