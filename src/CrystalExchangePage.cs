/*
 * Lists crystal exchange offers and sends a confirmed exchange to the server. UpdateItems creates
 * one item for each store offer whose trigger passes and routes each item's click here. A click
 * remembers the item and opens a yes/no dialog whose answers reach OnExchange or OnCancel, and
 * both of those pop the top page of the "Cover" page system. OnExchange checks bag space first,
 * then creates the request and attaches its reply, failure and retry handlers.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public class CrystalExchangePage : UIPage {

		public VerticalScrollWindow ScrollWindow;
		public GameObject ItemTemplate;
		
		private CrystalExchangeItem m_ExchangeItem;

		public override void InitPageContent (System.Collections.ArrayList pageContent)
		{
			base.InitPageContent (pageContent);
			SetOuterButtons ();
			UpdateItems ();
		}

		public override void ReActivePage ()
		{
			base.ReActivePage ();
			SetOuterButtons ();
		}

		void UpdateItems()
		{
			StoreContent content = ContentManager.Instance.GetStoreContent ();
			if (null != content) {
				for (int index = 0; index < content.exchangeList.Count; index++) {
					StoreExchangeData currData = content.exchangeList [index];
					// Offers whose trigger check fails get no item.
					if (UIUtility.CheckStoreTrigger (currData.trigger)) {
						GameObject instance = GameObject.Instantiate (ItemTemplate)as GameObject;	
						CrystalExchangeItem item = instance.GetComponent<CrystalExchangeItem> ();
						if (null != item) {
							item.Data = currData;
						}
						item.OnCrystalExchangeClicked = OnCrystalExchangeClicked;
						// Items go under the scroll window's first child; false keeps the
						// template's local position, rotation and scale.
						instance.transform.SetParent (ScrollWindow.transform.GetChild(0), false);					
					}
				}
			}
		}
		
		void OnCrystalExchangeClicked(CrystalExchangeItem item)
		{
			m_ExchangeItem = item;
			// The cost and the localized item name fill the placeholders of the confirmation text.
			string trans = string.Format (SSLocalization.Instance.GetString ("id_crystal_exchange_yes_no_content"), item.Cost , item.ItemName);
			UIUtility.ShowYesNoPage ("id_crystal_exchange_yes_no_title", trans, string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnExchange, OnCancel);	
		}
		
		void OnExchange()
		{
			// With a full bag only the notice is shown, and the method returns before it pops the
			// Cover page system.
			if (BagSystem.Instance.IsBagFull ()) {
				UIUtility.ShowOKPage("id_mail_box_page_inventory_full_ok_title", "id_mail_box_page_inventory_full_ok_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
				return;
			}

			if (null != m_ExchangeItem && null != m_ExchangeItem.Data) {
				// Send the req.
				int retry_count = 0;
				ServerConnection OutStandingRequest = ServerConnection.CreateServerConnectionUI (new RequestCrystalExchange(m_ExchangeItem.ID));
				if(OutStandingRequest != null)
				{
					OutStandingRequest.ConnectionSucceededHandler =	delegate(ServerRepliedPacketGroup packetGroup) 
					{
						if(packetGroup.Contains<ReplyCrystalExchange>())
						{
							UIUtility.ShowOKPage("id_crystal_exchange_feedback_ok_title", "id_crystal_exchange_feedback_ok_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
						}
					};
					
					OutStandingRequest.ConnectionFailedHandler = delegate(int errorID, string errorMessage)
					{
					};
					
					OutStandingRequest.ConnectionTimeOutHandler = delegate()
					{
					};
					
					OutStandingRequest.CanConnectionFailedRetryHandler = delegate(int errorID) 
					{
						// Returns true for counts 0, 1 and 2 and false after that, so the handler
						// allows three failure retries and refuses the fourth.
						return retry_count++ < 3;
					};
					
					OutStandingRequest.CanTimeOutRetryHandler = delegate()
					{
						// Every timeout is answered with a retry.
						return true;
					};
				}
				else
				{
					Debug.LogError("RequestCrystalExchange error");
				}
			}

			// Runs whether or not the request was created.
			UIPageSystem coverPageSystem = UIPageManager.Instance.GetPageSystem ("Cover");
			coverPageSystem.PopPage ();
		}
		
		void OnCancel()
		{
			UIPageSystem coverPageSystem = UIPageManager.Instance.GetPageSystem ("Cover");
			coverPageSystem.PopPage ();
		}

		void OnBackButtonClick()
		{
			if (PageSystem != null) {
				// The two UIUtility constants name the root animator states played around the pop.
				PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
			}
			AudioManager.Instance.PlaySound (AudioManager.EventType.ClickBack);
		}

		void SetOuterButtons()
		{
			ContentPageSystem pageSystem = PageSystem as ContentPageSystem;
			if (pageSystem != null)
			{
				pageSystem.ResetMainMenuButtons ();
				pageSystem.BackButton.SetActive (true);
				pageSystem.Title.SetActive (true);
				pageSystem.SetTitleLocalizationID("id_title_crsytalexchange");
			}	
		}
	}
}
