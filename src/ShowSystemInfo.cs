/*
 * Fills debug labels once at startup: the bundle build version and, when player info exists, the
 * player ID. The content version, build mode and server labels are cleared. Each label is optional
 * and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ShowSystemInfo : MonoBehaviour
    {
        [SerializeField]
        protected Text m_Version;

        [SerializeField]
        protected Text m_ContentVersion;

        [SerializeField]
        protected Text m_PlayerID;

        [SerializeField]
        protected Text m_BuildMode;

        [SerializeField]
        protected Text m_ServerIP;

        void Start()
        {
            if (m_Version != null)
            {
                m_Version.text = string.Format("build: {0}", CurrentBundleVersion.Version);
            }

            if (m_ContentVersion != null)
            {
                m_ContentVersion.text = string.Empty;
            }

            if (null != m_BuildMode)
            {
                m_BuildMode.text = string.Empty;
            }

            if (null != m_ServerIP)
            {
                m_ServerIP.text = string.Empty;
            }

            // When there is no player info yet, the ID label is blanked rather than left with its
            // design-time text.
            if(m_PlayerID != null && PlayerSystem.Instance.PlayerInfo != null)
            {
                m_PlayerID.text = string.Format("ID: {0}", PlayerSystem.Instance.PlayerInfo.PlayerID);
            }
            else if (m_PlayerID != null)
            {
                m_PlayerID.text = string.Empty;
            }
        }
  
    }
}
