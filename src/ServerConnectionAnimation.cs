using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The waiting indicator of the "LoadingPage" prefab. Enable shows or hides the indicator and
    /// its input blocker; the page object itself stays active so it can be found again.
    /// </summary>
    public class ServerConnectionAnimation : MonoBehaviour
    {
        /// <summary>
        /// The indicator's root; when unset, every child of the page is shown or hidden.
        /// </summary>
        public GameObject AnimationRoot;

        public Animator Animator;

        public string AnimationName = "Loading";

        public void Enable(bool enable)
        {
            if (null != AnimationRoot)
            {
                AnimationRoot.SetActive(enable);
            }
            else
            {
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).gameObject.SetActive(enable);
                }
            }

            if (enable)
            {
                // Drawn above the pages opened since it was last shown.
                transform.SetAsLastSibling();
                if (null != Animator && !string.IsNullOrEmpty(AnimationName))
                {
                    Animator.enabled = true;
                    Animator.Play(AnimationName);
                }
            }
            else if (null != Animator)
            {
                Animator.enabled = false;
            }
        }
    }
}
