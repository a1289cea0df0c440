/*
 * Lists every product from StoreSystem.Instance.IAPProducts as an IAPItem in a vertical scroll
 * window and starts a purchase when one is clicked. Each item gets its product and this page's
 * OnItemClick handler. A valid product is passed to StoreSystem.BuyProduct and the page buttons
 * are disabled, while an invalid one is only logged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class IAPShopPage : UIPage
    {
        public VerticalScrollWindow ScrollWindow = null;

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            SetOuterButtons();

            if (ScrollWindow != null)
            {
				int sortOrder = 1;
                // One scroll entry is created per product, in the store's order; a created object
                // without an IAPItem stays in the window unfilled.
                foreach (StoreIAPProduct storeProduct in StoreSystem.Instance.IAPProducts)
                {
                    GameObject go = ScrollWindow.CreateItem();

                    if (go != null)
                    {
                        IAPItem iapItem = go.GetComponent<IAPItem>();
                        if (iapItem != null)
                        {
                            iapItem.Info = storeProduct;
                            iapItem.OnItemClick = OnItemClick;
                        }
                    }

					sortOrder = Mathf.Clamp(++sortOrder, 1, 5);
                }
            }
        }

        private void OnItemClick(StoreIAPProduct data)
        {
            // Page buttons are turned off right after BuyProduct is called for a valid product.
            if (data.IsValidProduct)
            {
                StoreSystem.Instance.BuyProduct(data.ProductID);
                UIPageManager.Instance.EnalbePageButtons(false);
            }
            else
            {
                Debug.Log("Not Valid Product ID: " + data.ProductID);
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            if (PageSystem != null)
            {
                // Pops with hide-menu fades, unlike the power-up and invitation pages, which pop
                // to the shown menu.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1.0f);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.BackButton.SetActive(true);
                contentPageSystem.Title.SetActive(true);
                contentPageSystem.SetTitleLocalizationID("id_title_iapshoppage");
            }
        }
    }
}
