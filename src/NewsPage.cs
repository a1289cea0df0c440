/*
 * Page that sends an Upsight content request for the launch announcement and then closes itself
 * during init.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class NewsPage : UIPage
    {
        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            SetOuterButtons();

            // Skipped while a tutorial runs; the placement name is built as onlaunch_android_enus.
            HandleUpsightAnnouncement();

            // The pop happens inside init with queued tasks enabled. HasNewsShowed is then set so
            // the map page does not queue the news again.
            PageSystem.EnableQueuedTask = true;
            PopLastPage();
            PageSystem.EnableQueuedTask = false;

            ContentPageSystem.HasNewsShowed = true;
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();
        }

        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                // Pops with both animator states set to 0.
                PageSystem.PopPage(0, 0);
            }
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.Title.SetActive(false);
            }
        }

        public void HandleUpsightAnnouncement()
        {
            if (UIPageManager.Instance.IsRunningTutorial)
            {
                return;
            }

            string platform = "android";
            string lang = "enus";
            
            Upsight.sendContentRequest(string.Format("onlaunch_{0}_{1}", platform, lang), true, true);
            Debug.Log("Checking upsight announcement");
        }
    }
}
