/*
 * Simpler patch page. On initialization it starts the patch, then loads all content while showing
 * "loaded / total". When loading finishes it sends "Done" to the login flow FSM.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PatchProgressPage : UIPage
    {
        [SerializeField]
        private Text m_PatchProgress;

        /// <summary>
        /// Call this method to show UI.
        /// </summary>
        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            ContentManager.Instance.notifyPatchComplete += PatchComplete;
            ContentManager.Instance.PatchGo();
        }

        private void PatchComplete()
        {

            // All contents are queued only after the patch has completed.
            ContentManager.Instance.AddLoadAllContents(true);
            ContentManager.Instance.notifyLoadProgress += LoadProgress;
            ContentManager.Instance.notifyLoadComplete += LoadComplete;

            ContentManager.Instance.LoadGo(true);
        }

        private void LoadProgress(int loaded, int total)
        {
            if (null != m_PatchProgress)
            {
                // Shows the counts, for example "12 / 40".
                m_PatchProgress.text = string.Format("{0} / {1}", loaded, total);
            }
        }

        private void LoadComplete()
        {
            if (null != LoginManager.Instance.FlowControlFSM)
            {
                LoginManager.Instance.FlowControlFSM.SendEvent("Done");
            }
        }

    }// Class: PatchProgressPage
} // Namespace: GalriVo.Inverse
