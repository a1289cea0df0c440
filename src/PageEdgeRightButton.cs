/*
 * Switches the right edge between two exclusive buttons: one call shows the sort option and hides
 * the wake-up button, and the other does the reverse. Either reference may be unset, and that side
 * is then skipped.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class PageEdgeRightButton : MonoBehaviour
    {
        public GameObject SortOptionButton;
        public GameObject WakeUpButton;

        public void ShowSortOption()
        {
            if (null != SortOptionButton)
            {
                SortOptionButton.SetActive(true);
            }

            if (null != WakeUpButton)
            {
                WakeUpButton.SetActive(false);
            }
        }

        public void ShowWakUpButton()
        {
            if (null != SortOptionButton)
            {
                SortOptionButton.SetActive(false);
            }

            if (null != WakeUpButton)
            {
                WakeUpButton.SetActive(true);
            }
        }
    }
}
