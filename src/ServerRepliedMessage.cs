using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Handle error and non-protobuf message which was send from server
    /// </summary>
    public class ServerRepliedMessage : MonoBehaviour
    {
        public PlayMakerFSM FSM;

        public Text HeaderText;

        public Text ContentText;

        public Button Button;

        void Start()
        {
            // Button is dereferenced without a null check, so it must be assigned in the
            // inspector.
            Button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            if (null != FSM)
            {
                FSM.SendEvent("Exit");
            }
        }
    }
}
