/*
 * Animation event that hides its own GameObject when the animation ends.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class LevelUpEvent : MonoBehaviour
    {
        public void OnAnimationEnd()
        {
            gameObject.SetActive(false);
        }
    }
}
