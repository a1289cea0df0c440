/*
 * Shows the player's bag and switches it between a browsing mode and a sell mode, where up to
 * eight items are marked, totalled and sold through a server request. InitPageContent starts a
 * coroutine that waits for BagSystem, wires the BagUI callbacks and sets up the outer page-system
 * buttons. The sell and back buttons both run the SwitchBagState coroutine, which animates the
 * layout and fades the Confirm button; while it runs, m_BagState is SWITICHING and those clicks
 * are ignored. Confirm moves to SELLING and opens a yes/no dialog, OnSell sends the marked items,
 * and a successful reply removes them and returns to SELL. Item clicks, the counter text and the
 * outer buttons all read the shared m_BagState.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class BagPage : UIPage
	{
		/// <summary>
		/// BAG is browsing and SELL is marking items. SWITICHING is held while SwitchBagState
		/// animates. SELLING is set by OnConfirmButtonClick while the sell dialog or its request is
		/// pending.
		/// </summary>
		public enum BagState
		{
			BAG,
			SELL,
			SWITICHING,
			SELLING,
		}

		public BagUI		BagUI;
		public Text	BagItemCount;
		public Button		BtnSell;
		public Button		BtnBackToBag;
		public Button		Confirm;
		public Text	SellGoldAmount;
		public Text	SellSoulAmount;

        public RectTransform BagSize;
        public RectTransform BagContent;
        public GameObject SortOption;

		/// <summary>
		/// Item clicks, long presses, the counter and the outer buttons all branch on this value,
		/// so it has to be accurate at every yield of SwitchBagState.
		/// </summary>
		private BagState	m_BagState = BagState.BAG;
		/// <summary>
		/// Sale totals. UpdateSellAmount recomputes them from BagUI.MarkItems, and the dialog
		/// creation callback reads them.
		/// </summary>
		private int m_GoldAmount;
		private int m_SoulAmount;

		/// <summary>
		/// Set by UpdateSellAndBackButton: true in the bag layout, so back goes to MapPage, and
		/// false in the sell layout, so back returns to the bag.
		/// </summary>
		private bool m_IsBackButtonBackToMap = true;

		public override void InitPageContent( ArrayList pageContent )
		{
			base.InitPageContent (pageContent);

			// Runs as a coroutine because BagSystem may still be loading when the page opens.
			StartCoroutine(WaitForBagReady());
		}

		public IEnumerator WaitForBagReady()
		{
			// The loading page appears only if the bag is not yet ready. The loop then polls once
			// per frame until it is.
			UIUtility.ShowLoadingPage (!BagSystem.Instance.IsReady);
			while (!BagSystem.Instance.IsReady) {
				yield return null;
			}
			UIUtility.ShowLoadingPage (false);

			// The callbacks are assigned before InitData, so items built during initialisation
			// already route clicks, long presses and equip markers to this page.
			if (null != BagUI) {
				BagUI.ShowEquipState = true;
				BagUI.ColumnBufferLines = 5;
				BagUI.OnSourceClick = OnBagItemClicked;
				BagUI.OnLongTermPressEnter = OnBagItemLongTernPress;
                BagUI.OnEquipStateCallback = this.ShowEquipState;
				BagUI.InitData();
			}

			if (Confirm != null) {
				Confirm.gameObject.SetActive (false);
			}

			UpdateBagItemCount ();
	
			SetOuterButtons ();
		}

		/// <summary>
		/// The int is cast straight to BagUI.SortType with no range check here.
		/// </summary>
		public void SortCard( int sortType )
		{
			if( BagUI != null ) {
				BagUI.SortCards((BagUI.SortType)sortType);
			}
		}

		/// <summary>
		/// Acts only in BAG, so a click during a transition or in SELL starts no second coroutine.
		/// The click sound plays in every state.
		/// </summary>
		public void OnSellButtonClick()
		{
			switch (m_BagState) {
			case BagState.BAG:
				StartCoroutine (SwitchBagState ());
				break;
			}	

			AudioManager.Instance.PlaySound( AudioManager.EventType.ClickGeneric );
		}

		/// <summary>
		/// The mirror of OnSellButtonClick: it acts only in SELL and plays the back sound in every
		/// state.
		/// </summary>
		public void OnBackToBagButtonClick()
		{
			switch (m_BagState) {
			case BagState.SELL:
				StartCoroutine (SwitchBagState ());
				break;
			}	

			AudioManager.Instance.PlaySound( AudioManager.EventType.ClickBack );
		}

		/// <summary>
		/// Does nothing with no marked items. The state is set to SELLING before the dialog opens,
		/// and OnCancel or a successful sale sets it back to SELL through RemoveSoldItems.
		/// </summary>
		public void OnConfirmButtonClick()
		{
            if (BagUI.MarkItems.Count > 0)
            {
                m_BagState = BagState.SELLING;
                UIUtility.ShowYesNoPage("id_bag_page_sell_items_yes_no_title", string.Empty, "SellItemContent",
                        MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                        OnSell,
                        OnCancel,
                        OnMessageBoxCreatedCallback);
            }
		}

		/// <summary>
		/// Ids 0 to 3 choose which categories BagUI shows. Id 4 opens SortTypePage on the Cover
		/// page system and passes it this page's ContentPageSystem. Any other id changes no filter.
		/// </summary>
		public void OnSortItemClick( int id )
		{
            if (null != BagUI)
            {
                switch (id)
                {
                case 0:
                    BagUI.ShowHero = true;
                    BagUI.ShowMaterial = false;
                    BagUI.ShowEquipment = false;
                    BagUI.ShowEquipState = false;
                    break;
                case 1:
                    BagUI.ShowHero = false;
                    BagUI.ShowMaterial = false;
                    BagUI.ShowEquipment = true;
                    BagUI.ShowEquipState = true;
                    break;
                case 2:
                    BagUI.ShowHero = false;
                    BagUI.ShowMaterial = true;
                    BagUI.ShowEquipment = false;
                    BagUI.ShowEquipState = false;
                    break;
                case 3:
                    BagUI.ShowHero = true;
                    BagUI.ShowMaterial = true;
                    BagUI.ShowEquipment = true;
                    BagUI.ShowEquipState = true;
                    break;
                case 4:
                    // transform.parent must hold the ContentPageSystem; without it the sort page
                    // is not opened.
                    ContentPageSystem contentPageSystem = transform.parent.GetComponent<ContentPageSystem>();
                    if( null != contentPageSystem ) {
                        UIPageSystem coverPageSystem = UIPageManager.Instance.GetPageSystem( "Cover" );
                        if( null != coverPageSystem ) {
                            ArrayList pageContents = new ArrayList();
                            pageContents.Add( contentPageSystem );
                            coverPageSystem.PlayPageAnimation = false;
                            coverPageSystem.PushPage( "SortTypePage", "SortTypePage", true, pageContents);
                        }
                    }

                    break;
                default:
                    break;
                }

                // Only the filter ids rebuild the list and scroll back to the first item. Id 4
                // leaves the list as it is.
                if (id >= 0 && id < 4) {
                    BagUI.UpdateData();
                    BagUI.ScrollWindow.GoToItem(0);
                }

                // The sort popup closes after any id, including unknown ones.
                if (null != SortOption)
                {
                    SortOption.SetActive(false);
                }
            }
		}

		public void OnRightButtonClick()
		{
            if (null != SortOption)
            {
                // Uses activeInHierarchy, so if a parent is inactive the call sets the popup
                // active rather than toggling it.
                SortOption.SetActive(!SortOption.activeInHierarchy);
            }
		}

		/// <summary>
		/// In BAG a click clears the item's new mark and opens its menu. In SELL it toggles the
		/// mark. In SWITICHING and SELLING clicks are ignored.
		/// </summary>
		private void OnBagItemClicked( GameObject source, Vector2 pos )
		{
			switch (m_BagState) {
			case BagState.BAG:
				{
					BagItem bagItem = source.GetComponentInParent<BagItem> ();
					if (bagItem != null) {
						BagSystem.Instance.SetItemIsOld (bagItem.Data.GUID);
						bagItem.UpdateNewMark ();

						if (bagItem.Data != null && bagItem.Data.IsEmptyItem == false) {
							switch (bagItem.Data.Type) {
							case UICardItem.CardItemType.Hero:
							case UICardItem.CardItemType.Material:
							case UICardItem.CardItemType.Equipment:
								{
									UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem ("Cover");
									// Skips the push while an ItemMenuPage is already open, so
									// rapid taps do not stack menus. The item's GUID string is
									// passed as the page identifier.
									if (pageSystem != null && pageSystem.GetPage<ItemMenuPage>() == null) {
										pageSystem.PlayPageAnimation = false;
										pageSystem.EnableQueuedTask = false;
										pageSystem.PushPage ("ItemMenuPage", bagItem.Data.GUID.ToString (), false);
									}
								}break;
							default:break;
							}

							AudioManager.Instance.PlaySound( AudioManager.EventType.TagItem );
						}
					}
				}break;
			case BagState.SELL:{
					BagItem item = source.GetComponentInParent<BagItem> ();

					if (item != null) {
						BagSystem.Instance.SetItemIsOld (item.Data.GUID);
						item.UpdateNewMark ();

						// Unsellable items get no mark change, but the tag sound below still
						// plays.
						if (item.Data.IsSellable) {

							// An equipped item is never marked. The player is asked instead
							// whether to open the EquipmentPage of the item's owner, with the
							// owner passed as page content.
							if (item.Data.IsEquipped) {
								string sellMessage = string.Format (SSLocalization.Instance.GetString ("id_bag_sell_owned_equipment"), item.Data.EquipInfo.Owner.Name);
								UIUtility.ShowYesNoPage("id_bag_sell_owned_equipment_title", sellMessage, string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
									delegate {
										ArrayList pageContents = new ArrayList();
										pageContents.Add( item.Data.EquipInfo.Owner );
										PageSystem.PushPage("EquipmentPage", "EquipmentPage", false, pageContents, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
									},
									null,
									null
								);
							}
                   			else if( BagUI.MarkItems.Contains(item.Data) ) {
									BagUI.MarkItems.Remove(item.Data);
									item.IsSelected = false;
                           			UpdateBagItemCount();
							}
							else if (BagUI.MarkItems.Count < 8) {
									BagUI.MarkItems.Add(item.Data);
									item.IsSelected = true;
									UpdateBagItemCount();
                            }
						}

						AudioManager.Instance.PlaySound( AudioManager.EventType.TagItem );

					}

				}break;

			default:
				break;
			}
		}

        /// <summary>
        /// BagUI invokes this per item. The HasEquip marker is shown only when the item's EquipInfo
        /// has an Owner.
        /// </summary>
        private void ShowEquipState(BagItem item)
        {
            if (item == null)
            {
                return;
            }
    
            item.HasEquip.gameObject.SetActive(item.Data.EquipInfo != null && item.Data.EquipInfo.Owner != null);
        }

		/// <summary>
		/// Long press acts only in BAG. Equipment breaks out of the switch without opening a page
		/// or clearing its new mark. Other items open HeroDetailPage for heroes, or ItemDetailPage
		/// otherwise, on the Content page system.
		/// </summary>
		private void OnBagItemLongTernPress( GameObject source, Vector2 position )
		{
			switch (m_BagState) {
			case BagState.BAG:{
					BagItem item = source.GetComponentInParent<BagItem> ();

					if (item != null) {
						if (item.Data.Type == UICardItem.CardItemType.Equipment) {
							break;
						}
						else{
							BagSystem.Instance.SetItemIsOld (item.Data.GUID);
						}

						
						UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem ("Content");
						if (pageSystem != null) {
							string pageName = (item.Data.IsHero) ? "HeroDetailPage" : "ItemDetailPage";

							pageSystem.PushPage( pageName, item.Data.GUID.ToString(), false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
						}
					}
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Toggles between BAG and SELL and holds SWITICHING throughout. From BAG it plays the
		/// hide-menu animation while stretching the bag, then fades in Confirm and the sell text.
		/// From SELL it reverses those steps and clears the marks.
		/// </summary>
		private IEnumerator SwitchBagState()
		{
			float speed = 5.0f;

			switch (m_BagState) {
			case BagState.BAG:{
					m_BagState = BagState.SWITICHING;

                if (RootAnimator != null)
                {
                    RootAnimator.enabled = true;
                    RootAnimator.Play(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_WITHOUT_FADE);

                    // Waits one frame so GetCurrentAnimatorStateInfo reports the newly played
                    // state rather than the previous one.
                    yield return null;

                    AnimatorStateInfo state = RootAnimator.GetCurrentAnimatorStateInfo(0);

                    while (state.normalizedTime < 1.0f)
                    {

                        yield return new WaitForEndOfFrame();
                        state = RootAnimator.GetCurrentAnimatorStateInfo(0);

					if( BagSize != null ) {
						// Doubling normalizedTime makes the bag panel finish moving halfway
						// through the clip. For example, at 0.25 the factor is 0.5, giving y =
						// -447.5, and from 0.5 on it stays at -510.
						float height = Mathf.Lerp( -385.0f, -510.0f, Mathf.Clamp01(state.normalizedTime*2.0f) );
						BagSize.anchoredPosition = new Vector2( BagSize.anchoredPosition.x, height);
					}
					if( BagContent != null ) {
						// The content height follows the whole clip: 700 at the start, 755 at the
						// midpoint and 810 at the end.
						float height = Mathf.Lerp( 700.0f, 810.0f, state.normalizedTime  );
						BagContent.sizeDelta = new Vector2( BagContent.sizeDelta.x, height);
					}
						if (BagUI != null && BagUI.ScrollWindow != null && BagUI.ScrollWindow.DownArrow != null)
						{
							float height = Mathf.Lerp(-390.0f, -440.0f, Mathf.Clamp01(state.normalizedTime * 2.0f));
							BagUI.ScrollWindow.DownArrow.transform.localPosition = new Vector3(
								BagUI.ScrollWindow.DownArrow.transform.localPosition.x, height,
								BagUI.ScrollWindow.DownArrow.transform.localPosition.z);
						}
					}

                    // The animator is switched off once the clip completes, so it stops evaluating
                    // the root.
                    RootAnimator.enabled = false;
                }

					if( null != BagUI ) {
							// Resets the sell info before any item can be marked in the new mode.
							BagUI.ResetSellInfo();
					}

					if (Confirm != null) {
						Confirm.gameObject.SetActive( true );

						Image img = Confirm.GetComponent<Image> ();
						Text text = Confirm.GetComponentInChildren<Text> ();

						BagUI.ShowSellUI( true );

						// Alpha rises by speed × deltaTime per frame, so the fade takes about 1/5
						// second. At 60 fps that is about 0.083 per frame, or 12 frames.
						float alpha= 0.0f;
						while (alpha < 1.0f) {
							alpha += speed * Time.deltaTime;
							alpha = Mathf.Clamp01(alpha);

							if (img != null) {
								Color c = img.color;
								c.a = alpha;
								img.color = c;
							}

							if ( text != null ) {
								Color c = text.color;
								c.a = alpha;
								text.color = c;
							}

							if( null != BagUI ) {
								BagUI.UpdateSellTextAlpha( alpha, true );
							}
							yield return null;
						}
					}

					if( null != BagUI ) {
							BagUI.StartShowSellText();
					}

                    ContentPageSystem page_system = PageSystem as ContentPageSystem;
                    if (page_system != null)
                    {
                        page_system.SetTitleLocalizationID("id_title_bagpage_sell");
                    }

					// SELL is set only after the fade-in, so item taps and the back button stay
					// ignored until the sell UI is fully visible.
					m_BagState = BagState.SELL;
				}break;
			case BagState.SELL:{
					m_BagState = BagState.SWITICHING;

					if( null != BagUI ) {
						BagUI.StopShowSellText();
						// Waits until BagUI reports the sell text can be hidden before fading
						// anything out.
						while( !BagUI.IsReadyToHideSellText ) {
							yield return null;
						}
					}

					if (Confirm != null) {
						Image img = Confirm.GetComponent<Image> ();
						Text text = Confirm.GetComponentInChildren<Text> ();

						float alpha = 1.0f;
						while (alpha > 0.0f) {
							alpha -= speed * Time.deltaTime;
							alpha = Mathf.Clamp01(alpha);

							if (img != null) {
								Color c = img.color;
								c.a = alpha;
								img.color = c;
							}

							if ( text != null ) {
								Color c = text.color;
								c.a = alpha;
								text.color = c;
							}

							if( null != BagUI ) {
								BagUI.UpdateSellTextAlpha( alpha, true );
							}
							yield return null;
						}

						Confirm.gameObject.SetActive( false );
					}	

					if( null != BagUI ) {
						BagUI.ShowSellUI( false );
					}

                if (RootAnimator != null)
                {
                    RootAnimator.enabled = true;
                    RootAnimator.Play(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU_WITHOUT_FADE);

                    yield return null;

                    AnimatorStateInfo state = RootAnimator.GetCurrentAnimatorStateInfo(0);

                    while (state.normalizedTime < 1.0f)
                    {

                        yield return new WaitForEndOfFrame();
                        state = RootAnimator.GetCurrentAnimatorStateInfo(0);

					if (BagSize != null) {
							// On the way back the bag panel moves only in the second half of the
							// clip. For example, at 0.75 the factor is (0.75-0.5)/0.5 = 0.5,
							// giving y = -447.5, and before 0.5 it stays at -510.
							float height = Mathf.Lerp(-510.0f, -385.0f, Mathf.Clamp01((state.normalizedTime - 0.5f) / 0.5f));
							BagSize.anchoredPosition = new Vector2(BagSize.anchoredPosition.x, height);
					}
                    if (BagContent != null)
					{
						float height = Mathf.Lerp(810.0f, 700.0f, state.normalizedTime);
						BagContent.sizeDelta = new Vector2(BagContent.sizeDelta.x, height);
					}
						if (BagUI != null && BagUI.ScrollWindow != null && BagUI.ScrollWindow.DownArrow != null)
						{
							float height = Mathf.Lerp(-440.0f, -390.0f, Mathf.Clamp01((state.normalizedTime - 0.5f) / 0.5f));
							BagUI.ScrollWindow.DownArrow.transform.localPosition = new Vector3(
								BagUI.ScrollWindow.DownArrow.transform.localPosition.x, height,
								BagUI.ScrollWindow.DownArrow.transform.localPosition.z);
						}
					}

                    RootAnimator.enabled = false;
                }
                    ContentPageSystem page_system = PageSystem as ContentPageSystem;
                    if (page_system != null) {
                        page_system.SetTitleLocalizationID("id_title_bagpage_bag");
                    }


					if( null != BagUI ) {
							BagUI.StopShowSellText();
							// All marks are dropped on leaving sell mode, so re-entering starts
							// from an empty selection.
							BagUI.ClearMarkItems();
					}

					m_BagState = BagState.BAG;	
				}break;
			default:
				break;
			}
		
			// Runs after either branch, so the outer buttons and counter match the final state.
			UpdateBagButtons();
			UpdateBagItemCount();
		}

		/// <summary>
		/// Called with the GUIDs of sold items after a successful sale, and with null from
		/// OnCancel. It refills empty blocks up to the bag limit and forces SELL, which ends
		/// SELLING, before refreshing the totals, the counter and the sell title.
		/// </summary>
		public void RemoveSoldItems( List<ulong> soldList ) {
			if (null != BagUI) {
				BagUI.RemoveItems(soldList);
				BagUI.FillEmptyBlocksToBagLimit();
			}
			m_BagState = BagState.SELL;
			UpdateSellAmount ();
			UpdateBagItemCount ();

            ContentPageSystem  page_system = PageSystem as	ContentPageSystem;
			if (page_system != null) {
				page_system.SetTitleLocalizationID("id_title_bagpage_sell");
			}
		}
		
		/// <summary>
		/// In BAG it shows "owned/max" and switches to the first colour when owned exceeds max (for
		/// example 52/50) and to the second otherwise. In SELL it shows "marked/8". Other states
		/// leave the text unchanged.
		/// </summary>
		public void UpdateBagItemCount()
		{
			if ( BagItemCount != null) {
				switch (m_BagState) {
				case BagState.BAG:{
						int maxItemCount =	BagSystem.Instance.BagInfoObject.MaxItemCount;
						int itemCount = BagSystem.Instance.BagInfoObject.ItemCount;
						BagItemCount.text = string.Format("{0}/{1}", itemCount, maxItemCount) ;

						if( itemCount > maxItemCount ) {
							BagItemCount.color = UIImageFormat.GetColor(255, 50, 108, 255);
						}
						else {
							BagItemCount.color = UIImageFormat.GetColor(180, 255, 130, 255);
						}

				} break;
					
				case BagState.SELL:{
						BagItemCount.text = string.Format ("{0}/8", BagUI.MarkItems.Count);			
					} break;
			 
				default:break;
				}
			}
		}

		/// <summary>
		/// BAG shows the sell button. SELL and SELLING show the back button. SWITICHING leaves the
		/// buttons as they are.
		/// </summary>
		public void UpdateBagButtons(  )
		{
			switch ( m_BagState ) {
			case BagState.BAG: {
					UpdateSellAndBackButton( true );
			} break;
				case BagState.SELL:
			case BagState.SELLING: {
					UpdateSellAndBackButton ( false );
			} break;
			default:break;
			}
		}

		public override void PageEnd ()
		{
			base.PageEnd ();
		}

		/// <summary>
		/// If the page was in SELL when it became active again, it is reset to BAG and the BAG→SELL
		/// transition is run again through OnSellButtonClick. A page left in SELLING comes back in
		/// BAG.
		/// </summary>
		public override void ReActivePage ()
		{
			base.ReActivePage ();

			bool isSellState = (m_BagState == BagState.SELL);

			m_BagState = BagState.BAG;

			if (null != BagUI) {
				BagUI.UpdateData();
			}

			SetOuterButtons ();
			UpdateBagItemCount ();

			if (isSellState) {
				OnSellButtonClick();
			}
		}
			
		/// <summary>
		/// Sums SellCoin and SellSoul over all marked items. For example, marks worth 100/5 and
		/// 50/0 give "+150" and "+5". With no marks, or with no BagUI, both show "+0".
		/// </summary>
		private void UpdateSellAmount()
		{
			m_GoldAmount = 0;
			m_SoulAmount = 0;

			if( BagUI != null ) {
				foreach( UICardItem item in BagUI.MarkItems ) {
					m_GoldAmount += item.SellCoin;
					m_SoulAmount += item.SellSoul;
				}
			}
			
			SellGoldAmount.text = string.Format("+{0}", m_GoldAmount.ToString());
			SellSoulAmount.text = string.Format("+{0}", m_SoulAmount.ToString());
		}

		/// <summary>
		/// Uses the flag kept by UpdateSellAndBackButton: in the bag layout it goes to MapPage, and
		/// in the sell layout it goes through OnBackToBagButtonClick, which acts only in SELL.
		/// </summary>
		private void OnBackButtonClick()
		{
			if( m_IsBackButtonBackToMap ) {
				SwitchPage( "MapPage");
				
				AudioManager.Instance.PlaySound( AudioManager.EventType.ClickBack );
			}
			else {
				OnBackToBagButtonClick();
			}
		}

		private void OnSortButtonClick( int sortType )
		{
			SortCard(sortType);
			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
		}

		/// <summary>
		/// The shared sell button's listeners are cleared before this page's handler is added, so
		/// repeated calls leave exactly one listener from this method.
		/// </summary>
		private void UpdateSellAndBackButton( bool enableSell )
		{
			ContentPageSystem	contentPageSystem = PageSystem as ContentPageSystem;
			if( contentPageSystem != null ) {
				contentPageSystem.SellButton.SetActive( enableSell );

				if( enableSell ) {
					Button button = contentPageSystem.SellButton.GetComponentInChildren<Button>();
					if( null != button ) {
						button.onClick.RemoveAllListeners();
						button.onClick.AddListener( OnSellButtonClick );
					}
					contentPageSystem.BackButton.SetActive(false);
					m_IsBackButtonBackToMap = true;
				}
				else {
					contentPageSystem.BackButton.SetActive(true);
					m_IsBackButtonBackToMap = false;
				}
			}
		}

		/// <summary>
		/// Resets the shared ContentPageSystem chrome to the bag layout. It is called on first load
		/// and on reactivation because other pages reuse the same buttons and title.
		/// </summary>
		private void SetOuterButtons()
		{
			ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
			if (contentPageSystem != null) {
				contentPageSystem.BackButton.SetActive(false);
				contentPageSystem.RightButton.SetActive(true);
				contentPageSystem.Title.SetActive(true);

				contentPageSystem.SetTitleLocalizationID("id_title_bagpage_bag");
				UpdateSellAndBackButton(true);

                PageEdgeRightButton topRightButton = contentPageSystem.RightButton.GetComponent<PageEdgeRightButton>();
                if (null != topRightButton)
                {
                    topRightButton.ShowSortOption();
                }
			}
		}

		/// <summary>
		/// Sends the GUIDs of all marked items in a RequestSellItems request. Every failure or
		/// timeout leads to the relogin page. On success, the server's own GUID list decides which
		/// items are removed locally.
		/// </summary>
		private void OnSell()
		{
            if (BagUI != null && BagUI.MarkItems.Count > 0)
            {
                List<ulong> itemIdList = new List<ulong>(BagUI.MarkItems.Count);
                List<uint> itemSerialNumberList = new List<uint>(BagUI.MarkItems.Count);
                foreach (UICardItem item in BagUI.MarkItems)
                {
                    itemIdList.Add(item.GUID);
                    itemSerialNumberList.Add(item.ItemID);
                }

                // The handlers below are attached after the connection object is created, and all
                // of them close over this page.
                ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestSellItems(itemIdList), null);
                if (null != serverConnection)
                {
                    // Retries are turned off for both connection failure and timeout; a failure or
                    // a time-out goes straight to the relogin page.
                    serverConnection.CanConnectionFailedRetryHandler = delegate(int errorID)
                    {
                        return false;
                    };

                    serverConnection.CanTimeOutRetryHandler = delegate()
                    {
                        return false;
                    };

                    serverConnection.ConnectionFailedHandler = delegate(int erroID, string erroMessage)
                    {
                        OnForceRelogin();
                    };

                    serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
                    {
                        // The rest of the handler, including ResetSellInfo, runs only when the
                        // reply group contains a sell result packet.
                        if (packetGroup.Contains<ReplyBagSellResultPacket>())
                        {
                            // A result marked unsuccessful is treated like a connection failure
                            // and forces a relogin.
                            if (packetGroup.ReplyPacket<ReplyBagSellResultPacket>().Data.Success)
                            {
                                if (packetGroup.Contains<ReplyBagRemoveItemsPacket>())
                                {
                                    RemoveSoldItems(packetGroup.ReplyPacket<ReplyBagRemoveItemsPacket>().Data.GUIDList);
                                }

                                // Refreshes the player info page, if one is open, so it reflects
                                // the sale.
                                PlayerInfoPage playerInfoPage = UIPageManager.Instance.GetPage<PlayerInfoPage>();
                                if (null != playerInfoPage)
                                {
                                    playerInfoPage.UpdateInfo();
                                }

                                AudioManager.Instance.PlaySound(AudioManager.EventType.GotGold);
                            }
                            else
                            {
                                Debug.Log("ReplyBagSellResultPacket is null!!!");

                                OnForceRelogin();
                            }

                            BagUI.ResetSellInfo();
                        }
                    };

                    serverConnection.ConnectionTimeOutHandler = delegate()
                    {
                        OnForceRelogin();
                    };
                }
                else
                {
                    Debug.LogError("RequestSellItems error");
                }
            }
		}

		/// <summary>
		/// Returns from SELLING to SELL. RemoveSoldItems is reused with null to refresh the totals,
		/// counter and title.
		/// </summary>
		private void OnCancel()
		{
			m_BagState = BagState.SELL;
			RemoveSoldItems (null);
		}

        /// <summary>
        /// Runs when the sell dialog is built. The totals are recomputed first, so the content
        /// text, which gets gold as {0} and soul as {1}, and the amount fields match the current
        /// marks.
        /// </summary>
        private void OnMessageBoxCreatedCallback( MessageBoxComponent messageBoxComponent )
        {
			UpdateSellAmount();

            if (messageBoxComponent != null)
            {
				messageBoxComponent.SetLayoutHeight( 800 );
				messageBoxComponent.SetYesButtonText( "id_confirm" );
				messageBoxComponent.SetNoButtonText( "id_cancel" );

                GameObject contentObject = messageBoxComponent.GetContentGameObject();
                if (contentObject != null)
                {
                    SellItemContentComponent sellItemContent = contentObject.GetComponent<SellItemContentComponent>();
                    if (sellItemContent != null)
                    {
						string content = SSLocalization.Instance.GetString("id_bag_page_sell_items_confirm_content");
						content = string.Format( content, m_GoldAmount, m_SoulAmount );
						sellItemContent.SetContentText( content );
                        sellItemContent.SetGoldAmount(m_GoldAmount.ToString());
						sellItemContent.SetSoulAmount(m_SoulAmount.ToString());
						// The current mark list is passed to the dialog for display.
						sellItemContent.SetSelectedItemList( BagUI.MarkItems );
                    }
                }
            }
        }

        /// <summary>
        /// Used by every failure path of OnSell, both connection errors and an unsuccessful sell
        /// result.
        /// </summary>
        public void OnForceRelogin()
        {
            PageSystem.SwitchPage("ReloginPage");
        }
	}
}
