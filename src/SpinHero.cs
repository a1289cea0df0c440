/*
 * Runs the gacha result page for a summoned hero. InitPageContent takes a three-item list
 * (HeroInfo, StoreGachaData, boxed soul count), fills the name and stars, loads Spine models under
 * HeroPos and SoulPos, and hooks ZRotateDetector to the drag sounds. OnRotateEnd hides the
 * detector and starts a roll clip chosen by rarity; LateUpdate holds the wheel where the drag left
 * it, and OnAnimationFinished then plays the confirm or repeat clip depending on m_Soul. Try again
 * goes through a yes/no dialog to a server roll request. Its reply switches the Cover page system
 * to a fresh SpinHero page built from the same three-item list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class SpinHero:UIPage
    {
        /// <summary>
        /// Set from pageContent[0]. LoadSpine's completion callback reads its offsets and scale for
        /// every model it places, the soul model included.
        /// </summary>
        public HeroInfo Info;
        /// <summary>
        /// Slot i is shown when i &lt; Info.Rarity, so rarity 3 shows slots 0, 1 and 2 and hides 3
        /// and 4; null slots are skipped.
        /// </summary>
        public GameObject[] Stars = new GameObject[5];
        public GameObject SpinWheel;
		
		public Text HeroName;
        public GameObject HeroPos;
        public GameObject SoulPos;
        public ZRotateDetector ZRotateDetector;
        private Animator m_Animator;
        /// <summary>
        /// Captured in PlaySummonHero and written back in every LateUpdate while the Animator is
        /// enabled. That runs after Unity's animation pass, so the roll clips cannot move the wheel
        /// away from where the drag left it.
        /// </summary>
        private Quaternion m_WhellRotated = Quaternion.identity;

        /// <summary>
        /// Each of these properties hashes a full state path ("Base Layer." plus the state name) on
        /// every read, and Animator.Play accepts that as a state identifier.
        /// </summary>
        public int ANIMATION_ROLL1
        {
            get
            {
                return Animator.StringToHash("Base Layer.SpinHero_01");
            }
        }

        public int ANIMATION_ROLL2
        {
            get
            {
                return Animator.StringToHash("Base Layer.SpinHero_02");
            }
        }

        public int ANIMATION_ROLL3
        {
            get
            {
                return Animator.StringToHash("Base Layer.SpinHero_03");
            }
        }

        public int ANIMATION_CONFIRM
        {
            get
            {
                return Animator.StringToHash("Base Layer.SpinHero_Confirm");
            }
        }

        public int ANIMATION_REPEAT
        {
            get
            {
                return Animator.StringToHash("Base Layer.SpinHero_Repeat");
            }
        }

        /// <summary>
        /// True only when the Animator is enabled and the current layer-0 state's normalizedTime is
        /// past 1: 1.2 gives true, 0.8 gives false. It stays false before PlaySummonHero, because
        /// InitPageContent disables the Animator.
        /// </summary>
        public bool IsPageAnimationFinish
        {
            get
            {
                if (m_Animator != null && m_Animator.enabled == true)
                {
                    if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Content must hold at least three entries. With null or shorter content, no name, stars,
        /// models or detector callbacks are set up. Info is dereferenced again for the exchange
        /// text even when the HeroInfo cast gave null.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            // Raised to 30 for this page; PageEnd drops it back to 20.
            Application.targetFrameRate = 30;
            
            this.m_Animator = this.GetComponent<Animator>();

            // Kept off so the wheel answers only to dragging until PlaySummonHero turns it on.
            this.m_Animator.enabled = false;
            if (m_ContinueButton != null)
            {
                m_ContinueButton.SetActive(false);
            }

            if (pageContent != null &&
                pageContent.Count > 2)
            {
                Info = pageContent[0] as HeroInfo;
                if (Info != null)
                {
                    HeroName.text = Info.Name;
                    for (int i = 0; i < Stars.Length; ++i)
                    {
                        if (Stars[i] != null)
                        {
                            Stars[i].SetActive(i < Info.Rarity);
                        }
                    }

                    if (HeroPos != null)
                    {
                        int modelID = ContentManager.Instance.GetIDFromSpineName(Info.SkeletonData);
                        LoadSpine(HeroPos, modelID);
                    }
                }
                m_GachaData = pageContent[1] as StoreGachaData;
                // Unboxing cast: entry 2 has to be a boxed int, as SwitchToSpinHeroPage adds it,
                // or the cast throws InvalidCastException.
                m_Soul = (int)pageContent[2];
                if (null != SoulPos)
                {
                    // Starts hidden; the soul model is loaded into it only when the soul count is
                    // positive.
                    SoulPos.SetActive(false);
                    if (m_Soul > 0)
                    {
                        LoadSpine(SoulPos, 83);//soul
                    }
                }
                if (m_SoulExchangeText != null)
                {
                    int soulvalue = Info.SellSoul;
                    string s = SSLocalization.Instance.GetString("id_spin_hero_soul_exchange_content");
                    // The format gets SellSoul as {0} and the remainder as {1}: with m_Soul 50 and
                    // SellSoul 30 it receives 30 and 20.
                    m_SoulExchangeText.text = string.Format(s, soulvalue, m_Soul - soulvalue);
                }
                // The detector calls back through these lambdas for drag, drag end and non-drag,
                // which drive the rotation sound below.
                ZRotateDetector.OnDragDetect = () => OnDragDetect();
                ZRotateDetector.OnEndDragDetect = () => OnEndDragDetect();
                ZRotateDetector.OnNonDragDetect = () => OnNonDragDetect();
            }
        }

        /// <summary>
        /// Loads asynchronously, and only when ContentManager reports the resource exists. The
        /// callback instantiates the prefab under root, offsets it by Info's Spine offsets at z -1,
        /// scales it, and starts its idle animation. m_Controller is overwritten by each completed
        /// load, so when both hero and soul are loaded, Update fades whichever finished last.
        /// </summary>
        private void LoadSpine(GameObject root, int id)
        {
            if (null != root)
            {
                string resourceName = ContentManager.Instance.GetSpineResourceName(id);
                if (ContentManager.Instance.IsResourceExists(resourceName))
                {
                    ContentResLoadManager.Instance.Load(resourceName,
                     (resource) =>
                    {
                        GameObject spine = resource.GetData<GameObject>(string.Empty);
						if (null != spine)
						{
							GameObject g = GameObject.Instantiate(spine) as GameObject;
							if (null != g)
							{
								// Passing false keeps the prefab's local values relative to root
								// rather than preserving its world position.
								g.transform.SetParent(root.transform, false);
								g.transform.localScale = Vector3.one;
								Vector3 pos = g.transform.localPosition;
                                g.transform.localPosition = new Vector3(pos.x + Info.SpineOffsetX, pos.y + Info.SpineOffsetY, -1f);
								Vector3 scale = g.transform.localScale;
								// spineInfoScale is a percentage: 120 gives 1.2 times the unit
								// scale set just above.
								scale *= Info.UnitContent.spineInfoScale / 100f;
								g.transform.localScale = scale;
								m_Controller = g.AddComponent<SpineAnimationController>();
								if(null != m_Controller)
								{
									m_Controller.PlayIdleAnimation(true);
								}
                                SortingLayerComponent sortLayer = g.AddComponent<SortingLayerComponent>();
                                if (sortLayer != null)
                                {
                                    sortLayer.LayerName = "TopMost";
                                }
							}
						}
					} );
                }
            }
        }

        SpineAnimationController m_Controller;
        public Image White;

        /// <summary>
        /// Ties the Spine model's alpha to the White overlay. While White's alpha is at most 0.45
        /// the model gets 1 minus it (0.3 gives 0.7); above that it is fully transparent. The model
        /// therefore fades from 1 to 0.55 and then drops straight to 0.
        /// </summary>
        private void Update()
        {
            if (null != m_Controller && null != White)
            {
                Color color = m_Controller.SkeletonColor;
                if (White.color.a <= 0.45f)
                {
                    color.a = 1 - White.color.a;
                    m_Controller.SkeletonColor = color;
                }
                else
                {
                    color.a = 0;
                    m_Controller.SkeletonColor = color;
                }
            }
        }

        private void LateUpdate()
        {
            if (m_Animator.enabled)
            {
                SpinWheel.transform.localRotation = m_WhellRotated;
            }
        }
        
        /// <summary>
        /// The wheel rotation must be captured before the Animator is enabled, or LateUpdate would
        /// pin an animated pose. Rarity two and three pick their own roll clips; rarity one and any
        /// other value fall back to ROLL1.
        /// </summary>
        public void PlaySummonHero()
        {
           	m_WhellRotated = SpinWheel.transform.localRotation;
            m_Animator.enabled = true;
			switch( Info.Rarity )
			{
            case (int)HeroInfo.RarityType.RARITY_TYPE_TWO:
				m_Animator.Play(ANIMATION_ROLL2);
				break;
            case (int)HeroInfo.RarityType.RARITY_TYPE_THREE:
				m_Animator.Play(ANIMATION_ROLL3);
				break;
            case (int)HeroInfo.RarityType.RARITY_TYPE_ONE:
            default:
				m_Animator.Play(ANIMATION_ROLL1);
				break;
			}
        }

        /// <summary>
        /// A positive soul count, which comes from a duplicate reply or from the page content,
        /// plays the repeat clip; zero or less plays confirm.
        /// </summary>
        public void PlayConfirmOrRepeat()
        {
            if (m_Soul > 0)
            {
                m_Animator.Play(ANIMATION_REPEAT);
            }
            else
            {
                m_Animator.Play(ANIMATION_CONFIRM);
            }
        }
        public void OnProfileButtonClick()
        {
        }

        /// <summary>
        /// The dialog routes its answers to OnYes and OnNo; the third argument passes an empty
        /// string.
        /// </summary>
        public void OnTryAgainClick()
        {
            UIUtility.ShowYesNoPage("id_spin_hero_try_again_confirm_yes_no_title",
                                    "id_spin_hero_try_again_confirm_yes_no_content",
                                    string.Empty,
                                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                                    OnYes,
                                    OnNo,
                                    null);

        }

        /// <summary>
        /// Pops this page first, then refreshes PlayerInfoPage if one is registered with the page
        /// manager.
        /// </summary>
        public void OnBackClick()
        {
            PopLastPage();
            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
            PlayerInfoPage playerInfoPage = UIPageManager.Instance.GetPage<PlayerInfoPage>();
            if (playerInfoPage != null)
                playerInfoPage.UpdateInfo();
        }

        /// <summary>
        /// Does nothing when the page has no PageSystem; otherwise pops with the hide-menu fade
        /// states and page animation on.
        /// </summary>
        public override void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PlayPageAnimation = true;

                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_OUT);
            }
        }

        /// <summary>
        /// Does nothing without gacha data. CheckGachaValidation signals a failed condition by
        /// throwing VerifyGachaConditionException, which the catch turns into an error box;
        /// otherwise a roll request is sent with the handlers below attached.
        /// </summary>
        public void OnYes()
        {
            if (m_GachaData != null)
            {
                try
                {
                    // Cleared before the request, so a non-duplicate result carries 0 into the
                    // next page and that page plays the confirm clip.
                    m_Soul = 0;
                    StoreSystem.Instance.CheckGachaValidation(m_GachaData);

                    ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestStoreRollCharacter()
                    {
                        GachaID = (uint)m_GachaData.id,
                    }, null);

				    if (connection != null)
				    {
                        m_RetryCounter = 0;	// Reset retry counter
					    // The handlers are attached only after the connection object is created.
					    // m_RetryCounter was just reset so that CanTimeOutRetryDelegate counts
					    // from zero for this request.
					    connection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					    connection.ConnectionFailedHandler = ConnectionFailedDelegate;
					    connection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					    connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					    connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                        connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegateSummonHero;
					    connection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				    }

                }
                catch (StoreSystem.VerifyGachaConditionException e)
                {
                    UIPageSystem bootPageSystem = UIPageManager.Instance.GetPageSystem("Cover");
                    if (bootPageSystem != null)
                    {
                        // Queued tasks are enabled only around this pop and the error box, then
                        // turned off again.
                        bootPageSystem.EnableQueuedTask = true;
                        bootPageSystem.PopPage(0, 0);
                        UIUtility.ShowOKPage(
                                "id_error",
                                e.ToString(),
                                null,
                                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                        bootPageSystem.EnableQueuedTask = false;
                    }
                }
            }
        }

        public void OnNo()
        {
            UIPageSystem bootPageSystem = UIPageManager.Instance.GetPageSystem("Cover");
            if (bootPageSystem != null)
            {
                bootPageSystem.PopPage(0, 0);
            }
        }

        /// <summary>
        /// The two reply packets are handled independently. A bag packet with at least one item
        /// waits for the bag and then switches pages. A duplicate gacha result builds a HeroInfo
        /// holding only ItemID, takes the soul amount from the packet, and switches pages.
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyBagAddItemsPacket>())
                {
                    ReplyBagAddItemsPacket packet = group.ReplyPacket<ReplyBagAddItemsPacket>();
                    if (packet.Data.ItemList.Count > 0)
                    {
                        StartCoroutine(WaitForBag(packet));
                    }
                }

                if (group.Contains<ReplyGachaResultPacket>())
                {
                    ReplyGachaResultPacket packet = group.ReplyPacket<ReplyGachaResultPacket>();
                    bool isDuplicate = packet.Data.IsDuplicate;
                    var itemID = packet.Data.ItemID;
                    if (isDuplicate)
                    {
                        HeroInfo heroInfo = new HeroInfo()
                        {
                            ItemID = itemID
                        };
                        if (heroInfo != null)
                        {
                            // The next page receives this positive soul count, so it loads the
                            // soul model and plays the repeat clip.
                            m_Soul = (int)packet.Data.Soul;
                            SwitchToSpinHeroPage(heroInfo);
                            Debug.Log("Duplicated hero!!!!!!!!!!!!!!! ID: " + packet.Data.ItemID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Polls once per frame until the bag reports ready, then uses only the first added item.
        /// No page switch happens if its GUID matches no hero in the bag.
        /// </summary>
        System.Collections.IEnumerator WaitForBag(ReplyBagAddItemsPacket packet)
        {
            while (!BagSystem.Instance.IsReady)
            {
                yield return null;
            }
            BagItemSchema item = packet.Data.ItemList[0];
            HeroInfo info = BagSystem.Instance.BagInfoObject.GetHeroByGUID(item.GUID);
            if (info != null)
            {
                SwitchToSpinHeroPage(info);
            }
        }

        /// <summary>
        /// Rebuilds the same three-item list that InitPageContent reads, with m_Soul boxed as an
        /// int. Because the ID depends on this page's own ID, successive rolls alternate between
        /// "SpinHero" and "SpinHero_".
        /// </summary>
        protected void SwitchToSpinHeroPage(HeroInfo info)
        {
            if (info != null)
            {
                UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Cover");
                if (pageSystem != null)
                {
                    ArrayList pageContent = new ArrayList();
                    pageContent.Add(info);
                    pageContent.Add(m_GachaData);
                    pageContent.Add(m_Soul);

                    pageSystem.PlayPageAnimation = true;

                    // The new result replaces this page, under another page ID than this page's
                    // own, which the page system would refuse as the same page.
                    pageSystem.SwitchPage("SpinHero", PageID == "SpinHero" ? "SpinHero_" : "SpinHero", pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_SCENE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_SCENE_FADE_OUT);
                }
            }
        }
        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
        }

        private void ConnectionTimeOutDelegate()
        {
        }

        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            // Retry only if the errorID is <= 0
            return errorID <= 0;
        }

        /// <summary>
        /// Increments before comparing, so the first two timeouts allow a retry (counts 1 and 2)
        /// and the third refuses (count 3).
        /// </summary>
        private bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter++;
            return m_RetryCounter < 3;
        }

        private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
        {

        }

        private void UpdateRetryConnectionMessageDelegateSummonHero(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            // Only the heading is replaced, with a localization key; the rest of the option is
            // left as it was received.
            messageboxOption.heading = "id_spin_hero_retry_connection_title";
        }


        private StoreGachaData m_GachaData;
        /// <summary>
        /// Soul count for this result; a positive value selects the repeat clip and the soul model.
        /// </summary>
        private int m_Soul;
        private int m_RetryCounter;

        /// <summary>
        /// 特效box
        /// </summary>
        [SerializeField]
        protected GameObject m_ResultObject;

		/// <summary>
		/// 继续按键
		/// </summary>
        [SerializeField]
        protected GameObject m_ContinueButton;

        /// <summary>
        /// 显示兑换灵魂尘文背景上的动态文本
        /// </summary>
        [SerializeField]
        protected Text m_SoulExchangeText;

        /// <summary>
        /// Hiding the detector stops further drag callbacks before the roll animation starts.
        /// </summary>
        public void OnRotateEnd()
        {
            if (this.ZRotateDetector != null)
            {
                this.ZRotateDetector.gameObject.SetActive(false);
            }
            PlaySummonHero();
        }

        /// <summary>
        /// Created lazily on the first drag and kept until OnEndDragDetect deletes it.
        /// </summary>
        AudioSource m_RotateClip;
        public void OnDragDetect()
        {
            // The isPlaying check below keeps repeated drag callbacks from restarting the looped
            // clip.
            if (m_RotateClip == null)
            {
                m_RotateClip = AudioManager.Instance.CreateAudioSource("gacha/soundgacha_0001");
            }
            if (m_RotateClip != null)
            {
                m_RotateClip.loop = true;
                if( m_RotateClip.isPlaying == false )
                    m_RotateClip.Play();
            }
        }

        /// <summary>
        /// Stops the clip and releases its source, so the next drag creates a new one; then plays
        /// the end sound.
        /// </summary>
        public void OnEndDragDetect()
        {
            if (m_RotateClip != null)
            {
                m_RotateClip.Stop();
                AudioManager.Instance.DeleteAudioSource(m_RotateClip);
                m_RotateClip = null;
            }
            AudioManager.Instance.PlaySound("gacha/soundgacha_0009", 1f, true);
        }

        /// <summary>
        /// Stops the loop but keeps the source, unlike OnEndDragDetect.
        /// </summary>
        public void OnNonDragDetect()
        {
            if (m_RotateClip != null)
            {
                m_RotateClip.Stop();
            }
            AudioManager.Instance.PlaySound("gacha/soundgacha_0009", 1f, true);
        }

		/// <summary>
		/// The back key acts only once the result object is showing.
		/// </summary>
		public override void OnBackKeyClicked()
		{
			if(m_ResultObject != null && m_ResultObject.activeSelf == true )
			{
				OnBackClick();
			}
		}

        /// <summary>
        /// Restores the frame rate before the base page teardown runs.
        /// </summary>
        public override void PageEnd()
        {
            Application.targetFrameRate = 20;
            base.PageEnd();
        }

        /// <summary>
        /// Delegates to PlayConfirmOrRepeat to choose the follow-up clip.
        /// </summary>
        public void OnAnimationFinished()
        {
            PlayConfirmOrRepeat();
        }
    }
}
