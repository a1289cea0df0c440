/*
 * Forwards a right-button click by message name to the content page system's last page, so any
 * component there with a matching method receives it. It then plays a sound.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class PageEdgeButtonGroup : MonoBehaviour
    {
        public ContentPageSystem ContentPageSystem;

        public void OnRightButtonClick()
        {
            ContentPageSystem.LastPage.SendMessage("OnRightButtonClick");
            AudioManager.Instance.PlaySound(AudioManager.EventType.CountUpFinished, 1.0f);
        }
    }
}
