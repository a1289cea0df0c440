/*
 * Holds a page edge's title object and its localized text. A null or empty key hides the title,
 * while any other key shows it and sets the key as the text to display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PageEdge : UIPage
    {
        public Button BackButton;
        public Button SortButton;

        public GameObject Title;
        public LocalizationComponent PageTitle;

        public void SetTitleLocalizationID(string localID)
        {
            if (string.IsNullOrEmpty(localID))
            {
                if (null != Title)
                {
                    Title.SetActive(false);
                }
            }
            else
            {
                if (null != Title)
                {
                    Title.SetActive(true);
                }

                if (null != PageTitle)
                {
                    PageTitle.TextKey = localID;
                }
            }
        }
    }
}
