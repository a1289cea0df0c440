/*
 * Shows a scrollable policy text page. When opened or reactivated it sets the shared title and
 * back button. When opened it also waits one frame, fixes the title and content sizes from their
 * text, resizes the scroll area and matches the scrollbar to the scroll position. Later scroll
 * changes keep the scrollbar's value tracking the vertical position, and the back handler pops the
 * page with a click sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PolicyPage : UIPage
    {
        public Scrollbar Scrollbar;
        public Text Title;
        public Text Content;
        public ScrollWindow ScrollWindow;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            SetOuterButtons();

            StartCoroutine(UpdateMailContent());
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        IEnumerator UpdateMailContent()
        {
            yield return null;

            // force title and content to calculate its preferred size
            LayoutElement layout = Title.GetComponent<LayoutElement>();
            if (null != layout)
            {
                // The element is disabled, and its min height is set to the text's preferred
                // height. Its min width is raised to the preferred width but never lowered.
                layout.enabled = false;
                layout.minHeight = Title.preferredHeight;

                if (layout.preferredWidth > layout.minWidth)
                {
                    layout.minWidth = layout.preferredWidth;
                }
            }

            layout = Content.GetComponent<LayoutElement>();
            if (null != layout)
            {
                layout.enabled = false;
                layout.minHeight = Content.preferredHeight;

                if (layout.preferredWidth > layout.minWidth)
                {
                    layout.minWidth = layout.preferredWidth;
                }
            }

            // Update the content rect size for fit the layout element
            this.ScrollWindow.UpdateContentRectSize();

            if (null != Scrollbar)
            {
                Scrollbar.value = ScrollWindow.ScrollRect.normalizedPosition.y;
                // A size of zero keeps the handle at its smallest size whatever the length of the
                // content.
                Scrollbar.size = 0;
            }
        }

        public void OnScrollValueChanged(Vector2 normalPos)
        {
            if (null != Scrollbar)
            {
                Scrollbar.value = normalPos.y;
                Scrollbar.size = 0;
            }
        }

        void OnBackButtonClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem pageSystem = PageSystem as ContentPageSystem;

            if (pageSystem != null)
            {
                pageSystem.ResetMainMenuButtons();
                pageSystem.BackButton.SetActive(true);
                pageSystem.Title.SetActive(true);
                pageSystem.SetTitleLocalizationID("id_title_policypage");
            }
        }
    }
}
