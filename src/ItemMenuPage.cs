/*
 * Shows a small action menu for one bag unit. It picks the hero, material or equipment info panel
 * from the unit's runtime type and hides the actions that type lacks. Each push method opens a
 * follow-up page on the Content page system, then pops this menu and marks it as not returned.
 * PageEnd shows the main menu again and, if any panel reports a changed lock state, sends one lock
 * request whose callbacks set EndProcessResult and EndProcessDone. On success, if the menu was
 * closed without pushing another page, the bag page reloads its data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ItemMenuPage : UIPage
    {
        /// <summary>
        /// Looked up from PageID in InitPageContent. Every push method and the lock request read
        /// its GUID.
        /// </summary>
        public UnitInfo UnitInfo { get; private set; }


        public HeroInfoUI HeroInfoUI;
        public ItemInfoUI ItemInfoUI;
        public EquipmentInfoUI EquipmentInfoUI;
        public Button UnlockAbility;
        public Button PowerUp;
        public Button Detail;

        /// <summary>
        /// Counts timeout retries for the lock request: the first two timeouts retry and the third
        /// stops.
        /// </summary>
        private int m_RetryCounter = 0;

        /// <summary>
        /// Stays true when the menu closes through cancel. Each push method clears it before
        /// popping, which skips the bag refresh in the success callback.
        /// </summary>
        private bool m_IsReturned = true;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // PageID must parse as a ulong, because ulong.Parse throws otherwise. An unknown GUID
            // gives a null UnitInfo, which matches none of the type checks and falls to the
            // warning branch.
            this.UnitInfo = BagSystem.Instance.BagInfoObject.GetUnitInfoByGUID(ulong.Parse(this.PageID));
            // Heroes keep all three action buttons. Materials lose UnlockAbility and PowerUp, and
            // equipment also loses Detail.
            if (this.UnitInfo is HeroInfo)
            {
                this.HeroInfoUI.HeroData = this.UnitInfo as HeroInfo;
                this.HeroInfoUI.TempLock = this.UnitInfo.IsLock;
                this.ItemInfoUI.gameObject.SetActive(false);
                this.EquipmentInfoUI.gameObject.SetActive(false);
            }
            else if (this.UnitInfo is MaterialInfo)
            {
                this.ItemInfoUI.ItemData = this.UnitInfo as MaterialInfo;
                this.ItemInfoUI.TempLock = this.UnitInfo.IsLock;
                this.HeroInfoUI.gameObject.SetActive(false);
                this.EquipmentInfoUI.gameObject.SetActive(false);
                UnlockAbility.gameObject.SetActive(false);
				PowerUp.gameObject.SetActive(false);
            }
            else if (this.UnitInfo is EquipmentInfo)
            {
                this.EquipmentInfoUI.TempLock = this.UnitInfo.IsLock;
                // EquipmentInfoUI receives the unit through UpdateUI rather than through a
                // property.
                this.EquipmentInfoUI.UpdateUI(this.UnitInfo as EquipmentInfo);
                this.ItemInfoUI.gameObject.SetActive(false);
                this.HeroInfoUI.gameObject.SetActive(false);
                UnlockAbility.gameObject.SetActive(false);
				PowerUp.gameObject.SetActive(false);
                Detail.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogWarning("exception unit type!");
            }
        }

        public void PushDetailPage()
        {
			m_IsReturned = false;

            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Content");
            if (pageSystem != null)
            {
                // Heroes open HeroDetailPage and all other units open ItemDetailPage. The GUID
                // goes in as the page ID, so ItemDetailPage can find the material in the bag.
                string pageName = this.UnitInfo is HeroInfo ? "HeroDetailPage" : "ItemDetailPage";
                pageSystem.PushPage(pageName, this.UnitInfo.GUID.ToString(), false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }

            // This menu is closed right after the next page is pushed.
            PopLastPage();

            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, true, false);
        }

        public void PushUnlockAbilityPage()
        {
			m_IsReturned = false;

            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Content");
            if (pageSystem != null)
            {
                ArrayList pageContentList = new ArrayList();
                // ChangeAbilityPage gets the unit object itself in its content list, in addition
                // to the GUID as page ID.
                pageContentList.Add(this.UnitInfo);
                pageSystem.PushPage("ChangeAbilityPage", this.UnitInfo.GUID.ToString(), false, pageContentList, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }

            PopLastPage();

            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, true, false);
        }

        public void PushPowerUpPage()
        {
            m_IsReturned = false;

            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Content");
			if (pageSystem != null)
			{
                pageSystem.PushPage("HeroPowerupPage", this.UnitInfo.GUID.ToString(), false, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }

			PopLastPage();

			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, true, false);
		}

        public void OnCancelButtonClicked()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1f, false, false);
        }

        public override void PageEnd()
        {
            MainMenuPage page = UIPageManager.Instance.GetPage<MainMenuPage>();
            if (null != page)
            {
                page.gameObject.SetActive(true);
            }

            ServerConnection connection = null;

            // && binds tighter than ||, so each panel is null-checked before its own IsLockChanged
            // is read. ItemInfoUI with no data reports false.
            if (null != this.HeroInfoUI && this.HeroInfoUI.IsLockChanged
                || null != this.ItemInfoUI && this.ItemInfoUI.IsLockChanged
                || null != this.EquipmentInfoUI && this.EquipmentInfoUI.IsLockChanged)
            {
                // Sends the unit's current lock state; the panels only decide whether a request is
                // sent.
                connection = ServerConnection.CreateServerConnectionUI(new RequestLockItem(this.UnitInfo.GUID, this.UnitInfo.IsLock), null);

                if (null != connection)
                {
                    connection.ConnectionFailedHandler = 
                        (errorID, errorMessage) =>
                        {
                            base.EndProcessResult = false;
                            base.EndProcessDone = true;
                        };
                    connection.ConnectionTimeOutHandler = 
                        () =>
                        {
                            base.EndProcessResult = false;
                            base.EndProcessDone = true;
                        };
                    connection.CanConnectionFailedRetryHandler = 
                        (errorID) =>
                        {
                            // Only error IDs of zero or below are retryable.
                            return (errorID <= 0);
                        };
                    connection.CanTimeOutRetryHandler = 
                        () =>
                        {
                            m_RetryCounter++;
                            return m_RetryCounter < 3;
                        };
                    connection.ConnectionSucceededHandler = 
                        (ServerRepliedPacketGroup group) =>
                        {
                            if (null != group && group.Contains<ReplyLockItemPacket>())
                            {
                                if (this.UnitInfo.GUID != group.ReplyPacket<ReplyLockItemPacket>().Data.GUID)
                                {
                                    Debug.LogWarning("Lock Reply Warging: GUID does not match!");
                                }
                                if (this.UnitInfo.IsLock != group.ReplyPacket<ReplyLockItemPacket>().Data.Lock)
                                {
                                    Debug.LogWarning("Lock Reply Warging: Lock State does not match!");
                                }
                            }

                            // A mismatch in the reply is only logged, and the page still ends with
                            // success.
                            base.EndProcessResult = true;
                            base.EndProcessDone = true;

							// The bag page is rebuilt only when the menu was cancelled. After a
							// push the flag is false and the refresh is skipped.
							if (m_IsReturned)
							{
                                BagPage bagPage = UIPageManager.Instance.GetPage<BagPage>();
								if (bagPage != null && bagPage.BagUI != null)
								{
									bagPage.BagUI.InitData();
								}
							}
                        };
                }
                else
                {
                    //Should not appear
                    Debug.LogError("RequestLockItem error");
                }
            }

            if (connection == null)
            {
                // With no request to wait for, the page ends successfully at once. Unlike
                // ItemDetailPage, this page does not touch the frame rate.
                base.EndProcessResult = true;
                base.EndProcessDone = true;
            }
        }
    }
}
