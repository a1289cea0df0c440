/*
 * Opens the in-battle menu as a yes/no message box and pauses gameplay while it is shown. A flag
 * blocks a second box from opening. Both button handlers clear the flag and resume play, and the
 * quit handler also leaves the level.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MenuButtonComponent : MonoBehaviour
    {
        private bool m_IsShowingMenuMessageBox;

        public void OnMenuButtonClicked()
        {
            // While the flag is set, no box is created; if creation returns null, the flag stays
            // false and nothing else happens.
            MessageBoxComponent messageBox = m_IsShowingMenuMessageBox ? null : MessageBoxComponent.CreateMessageBox("MenuMessageBox", true);

            if (messageBox != null && !m_IsShowingMenuMessageBox)
            {
                m_IsShowingMenuMessageBox = true;
                messageBox.SetMessageBoxActive(true);

                GamePlaySettings.Instance.Pause();

                messageBox.SetTitle("id_menu");

                messageBox.SetContentText(string.Empty);
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);
                messageBox.SetContentByName(PathConfig.GAMEPLAY_PREFABS_PATH, "MenuContent");

                messageBox.SetNoButtonText("id_quit");
                messageBox.SetYesButtonText("id_continue_battle");

                // The flag is cleared only in these two handlers. Here, leaving the level runs
                // before the flag is cleared and play resumes.
                messageBox.HandleNoEventDelegate = new MessageBoxComponent.HandleNoEvent( delegate(){
                    LevelControlComponent.OnLeaveLevel();
                    m_IsShowingMenuMessageBox = false;
                    GamePlaySettings.Instance.Resume();
                } );

                messageBox.HandleYesEventDelegate = delegate(){
                    m_IsShowingMenuMessageBox = false;
                    GamePlaySettings.Instance.Resume();
                };
            }
        }
    }
}
