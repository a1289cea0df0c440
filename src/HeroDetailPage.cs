using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HeroDetailPage : UIPage
	{
		/// <summary>
		/// Gets the hero info.
		/// </summary>
		/// <value>The hero info.</value>
		public HeroInfo HeroInfo
		{
			get;
			private set;
		}

		public HeroInfoUI HeroInfoUI;
		public AbilityInfoUI AbilityInfoUI;
		public TeamSkillUI TeamSkillInfoUI;
		public ProfilePreviewUI ProfilePreviewUI;

		public Button SkillBtn;
		public Button ProfileBtn;

		public GameObject SkillDetailsPage;
		public GameObject ProfileDetails;

		public GameObject EquipmentDetails;

		public GameObject SkillDetails;

		[SerializeField]
		protected Animator m_Animator;

		[SerializeField]
		protected CanvasGroup m_SkillCanvasGroup;

		[SerializeField]
		protected CanvasGroup m_ProfileCanvasGroup;

		/// <summary>
		/// Determines if the hero is in bag
		/// </summary>
		protected bool m_IsHeroInBag = true;

		/// <summary>
		/// The profile to skill switch.
		/// </summary>
		protected bool m_ProfileToSkill = false;

		private int m_BackAnimationFadeInHash = UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU;

		private int m_BackAnimationFadeOutHash = UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT;

		/// <summary>
		/// Inits the page content.
		/// </summary>
		/// <param name="pageContent">Page content.</param>
		public override void InitPageContent (System.Collections.ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

			MainMenuPage mainMenuPage = UIPageManager.Instance.GetPage<MainMenuPage> ();

			mainMenuPage.gameObject.SetActive (false);

			ulong _unitId = 0;
			if (ulong.TryParse(PageID, out _unitId))
			{
				this.HeroInfo = BagSystem.Instance.BagInfoObject.GetHeroByGUID (_unitId);
			}
			else
			{
				EnableLock(false);
				m_IsHeroInBag = false;
			}

			if(this.HeroInfo == null)
			{
				FriendSearchPage FriendSearchPage = UIPageManager.Instance.GetPage<FriendSearchPage>();

				if(FriendSearchPage != null && FriendSearchPage.SearchedFriendInfo != null)
				{
					this.HeroInfo = FriendSearchPage.SearchedFriendInfo.LeaderHeroInfo;
					EnableLock(false);

					m_IsHeroInBag = false;

					if(this.HeroInfoUI != null && this.HeroInfoUI.NextExp != null)
					{
						this.HeroInfoUI.NextExp.enabled = false;
					}
				}
			}

			/// if hero is friend's hero, page content is string and parse hero id.
			if(this.HeroInfo == null)
			{
				string idNumberText = this.PageID.Replace("id: ", string.Empty);

				FriendInfo friendInfo = FriendSystem.Instance.GetInfo(idNumberText);

				if(friendInfo != null)
				{
					this.HeroInfo = friendInfo.LeaderHeroInfo;

					if(this.HeroInfoUI != null && this.HeroInfoUI.NextExp != null)
					{
						this.HeroInfoUI.NextExp.enabled = false;
					}

					EnableLock(false);
					m_IsHeroInBag = false;
				}
			}

			if(this.HeroInfo == null)
			{
				if(pageContent != null && pageContent.Count > 0)
					this.HeroInfo = pageContent[0] as HeroInfo;
			}

			if(pageContent != null && pageContent.Count > 1)
			{
				if(pageContent.Count > 2)
				{
					m_BackAnimationFadeInHash = (int)pageContent[1];
					m_BackAnimationFadeOutHash = (int)pageContent[2];
				}
				else
				{
					m_BackAnimationFadeInHash = (int)pageContent[0];
					m_BackAnimationFadeOutHash = (int)pageContent[1];
				}
			}

			if(this.HeroInfo != null)
			{
				this.HeroInfoUI.HeroData = this.HeroInfo;

				this.HeroInfoUI.TempLock = this.HeroInfo.IsLock;

				this.TeamSkillInfoUI.SkillInfo = this.HeroInfo.ActiveSkillInfoObject;

				if(null != this.ProfilePreviewUI)
				{
					this.ProfilePreviewUI.UnitInfo = this.HeroInfo;
				}

				SetupCurrentAbility (this.AbilityInfoUI);

				if(null != this.HeroInfoUI.EquipmentIconButton)
				{
					this.HeroInfoUI.EquipmentIconButton.onClick.AddListener (OnEquipmentIconButtonClicked);
				}

				EnableEquipmentButton(this.m_IsHeroInBag);
			}

			if(null != this.ProfileDetails)
			{
				this.ProfileDetails.SetActive (false);
			}

			SetOuterButtons();

			#if UNITY_EDITOR
				Application.targetFrameRate = -1;
			#else
				Application.targetFrameRate = 30;
			#endif
		}

		private void OnEquipmentIconButtonClicked()
		{
			if (this.HeroInfo.EquipmentInfoObject != null && null != this.EquipmentDetails)
			{
				bool active = !this.EquipmentDetails.activeInHierarchy;
				this.EquipmentDetails.SetActive (active);

				UpdateEquipmentContentInfo();
			}
		}

		public void OnEquipmentInfoPageClicked()
		{
			this.EquipmentDetails.SetActive (false);
			this.SkillDetails.SetActive (true);
		}

		private void UpdateEquipmentContentInfo()
		{
			if(this.HeroInfo != null && this.HeroInfo.EquipmentInfoObject != null && this.EquipmentDetails.activeInHierarchy)
			{
				EquipInfoContentUI equipmentContentUI = this.EquipmentDetails.GetComponentInChildren<EquipInfoContentUI>();

				if(null != equipmentContentUI)
				{
					equipmentContentUI.HeroInfo = this.HeroInfo;
				}
			}
			else
			{
				this.EquipmentDetails.SetActive(false);
			}

			this.SkillDetails.SetActive( !(this.EquipmentDetails.activeInHierarchy) );
		}

		private void EnableLock(bool enable)
		{
			if(this.HeroInfoUI.LockButton != null)
			{
				this.HeroInfoUI.LockButton.SetActive(enable);
			}
		}

		private void EnableEquipmentButton(bool enable)
		{
			if(this.HeroInfoUI != null && this.HeroInfoUI.EquipmentButtonObject != null)
			{
				this.HeroInfoUI.EquipmentButtonObject.SetActive(enable);
			}
		}

		/// <summary>
		/// Pages the end.
		/// </summary>
		public override void PageEnd()
		{
			MainMenuPage mainMenuPage = UIPageManager.Instance.GetPage<MainMenuPage> ();
			if(mainMenuPage!=null)
			{
				mainMenuPage.gameObject.SetActive(true);
			}

			ServerConnection serverConnection = null;

			if(this.HeroInfoUI.IsLockChanged)
			{
				RequestLockItem request = new RequestLockItem(this.HeroInfo.GUID, this.HeroInfo.IsLock);
				serverConnection = ServerConnection.CreateServerConnectionUI(request, null);
				if( serverConnection!=null )
				{
					serverConnection.ConnectionSucceededHandler = ConnectionSucceededDelegate;
					serverConnection.ConnectionFailedHandler = ConnectionFailedDelegate;
					serverConnection.ConnectionTimeOutHandler = ConnectionTimeOutDelegate;
					serverConnection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
					serverConnection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
					serverConnection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
					serverConnection.UpdateTimeOutMessageHandler = UpdateTimeOutMessageDelegate;
				}
				else
				{
					Debug.LogError("RequestLockItem error");
				}
			}

			if(serverConnection == null)
			{
				#if UNITY_EDITOR
					Application.targetFrameRate = -1;
				#else
					Application.targetFrameRate = 20;
				#endif

				this.EndProcessResult = true;
				this.EndProcessDone = true;
			}
		}

		/// <summary>
		/// Setups the current ability.
		/// </summary>
		public void SetupCurrentAbility(AbilityInfoUI abilityInfoUI)
		{
			if(abilityInfoUI != null && this.HeroInfo != null && this.HeroInfo.UnlockAbilityIndex < this.HeroInfo.AbilityList.Count)
			{
				abilityInfoUI.Level = this.HeroInfo.UnlockAbilityIndex + 1;
				abilityInfoUI.Info = this.HeroInfo.AbilityList[this.HeroInfo.UnlockAbilityIndex];

				bool enableUpgradeButton = m_IsHeroInBag;

				/// if unlockAbilityIndex < abilityList count -1, get next ability. 
				if(enableUpgradeButton && this.HeroInfo.UnlockAbilityIndex + 1 < this.HeroInfo.AbilityList.Count)
				{
					abilityInfoUI.NextLevelAbilityInfo = this.HeroInfo.AbilityList[this.HeroInfo.UnlockAbilityIndex + 1];
				}
				else
				{
					abilityInfoUI.NextLevelAbilityInfo = null;
					enableUpgradeButton = false;
				}

				abilityInfoUI.Info = this.HeroInfo.AbilityList[this.HeroInfo.UnlockAbilityIndex];

				abilityInfoUI.EnableUpgradeAbilityButton(enableUpgradeButton);
				abilityInfoUI.UpdateUI();
				AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
			}
		}

		public void ShowSkillDetail()
		{
			m_ProfileToSkill = true;

			if(m_Animator != null)
			{
				m_Animator.Play("HeroDetail_SkillIn");
				m_Animator.enabled = true;
			}

			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
		}

		public void ShowProfile()
		{
			m_ProfileToSkill = false;

			if(m_Animator != null)
			{
				m_Animator.Play("HeroDetail_ProfileIn");
				m_Animator.enabled = true;
			}

			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
		}

		/// <summary>
		/// Called when [animation finished].
		/// </summary>
		protected void OnAnimationFinished()
		{
			/// disable animator, because the next page has aunimator. To release both animators.
			if(m_ProfileToSkill)
			{
				SetButtonOnOff(this.SkillBtn, false);
				SetButtonOnOff(this.ProfileBtn, true);
				this.SkillDetailsPage.SetActive(true);
				this.ProfileDetails.SetActive(false);
			}
			else
			{
				SetButtonOnOff(this.ProfileBtn, false);
				SetButtonOnOff(this.SkillBtn, true);
				this.SkillDetailsPage.SetActive(false);
				this.ProfileDetails.SetActive(true);
			}

			if(m_Animator != null)	
			{
				m_Animator.enabled = false;
			}
		}

		private void SetButtonOnOff(Button btn, bool On)
		{
			if(btn != null)
			{
				ImageSpriteLoader imageLoad = btn.GetComponent<ImageSpriteLoader>();
				if(imageLoad != null)
				{
					if(On)
						imageLoad.SpriteName = SpriteManager.Instance.BUTTON_OFF;
					else
						imageLoad.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
				
					imageLoad.LoadImage();
				}
				btn.interactable = On;
			}
		}

		#region Delegate of ServerConnection
		/// <summary>
		/// if the sever result return success
		/// </summary>
		/// <param name="group">Group.</param>
		private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
		{	
			if(group != null && group.Contains<ReplyLockItemPacket>())
			{
				///Verify id and value
				if(this.HeroInfo.GUID != group.ReplyPacket<ReplyLockItemPacket>().Data.GUID)
				{
					Debug.LogWarning("Lock Reply Warging: GUID does not match!");
				}

				if(this.HeroInfo.IsLock != group.ReplyPacket<ReplyLockItemPacket>().Data.Lock)
				{
					Debug.LogWarning("Lock Reply Warging: Lock State does not match!");
				}
			}

			#if UNITY_EDITOR
				Application.targetFrameRate = -1;
			#else
				Application.targetFrameRate = 20;
			#endif

			this.EndProcessResult = true;
			this.EndProcessDone = true;
		}
		/// <summary>
		/// if the sever result return failed
		/// </summary>
		/// <param name="erroID">Erro I.</param>
		/// <param name="erroMessage">Erro message.</param>
		private void ConnectionFailedDelegate(int erroID, string erroMessage)
		{
			#if UNITY_EDITOR
				Application.targetFrameRate = -1;
			#else
				Application.targetFrameRate = 20;
			#endif

			this.EndProcessResult = false;
			this.EndProcessDone = true;
		}

		/// <summary>
		/// Connection overt time delegate.
		/// </summary>
		private void ConnectionTimeOutDelegate()
		{
			#if UNITY_EDITOR
				Application.targetFrameRate = -1;
			#else
				Application.targetFrameRate = 20;
			#endif

			this.EndProcessResult = false;
			this.EndProcessDone = true;
		}

		/// <summary>
		/// determines if retry the failed connection
		/// </summary>
		/// <returns><c>true</c>, if connection failed retry was caned, <c>false</c> otherwise.</returns>
		/// <param name="errorID">Error I.</param>
		private bool CanConnectionFailedRetryDelegate(int errorID)
		{
			return errorID <= 0;
		}
		private int m_RetryCounter = 0;
		/// <summary>
		/// Determines if the time out retry can be ok.
		/// </summary>
		/// <returns><c>true</c> if this instance can time out retry okok; otherwise, <c>false</c>.</returns>
		private bool CanTimeOutRetryDelegate()
		{
			return ++m_RetryCounter < 3;
		}

		/// <summary>
		/// Updates the time out message delegate.
		/// </summary>
		/// <param name="messageboxOption">Messagebox option.</param>
		private void UpdateTimeOutMessageDelegate(ref ServerConnection.MessageBoxOption messageboxOption)
		{
		}

		/// <summary>
		/// Updates the retry connection message delegate.
		/// </summary>
		/// <param name="errorID">Error I.</param>
		/// <param name="errorMessage">Error message.</param>
		/// <param name="messageboxOption">Messagebox option.</param>
		private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
		{
		}
		#endregion

		/// <summary>
		/// Reactives the page.
		/// </summary>
		public override void ReActivePage()
		{
			base.ReActivePage();

			SetOuterButtons();
			UpdateEquipmentContentInfo();

			if(this.HeroInfoUI != null)
			{
				this.HeroInfoUI.UpdateUI();
			}

			if(null != this.AbilityInfoUI)
			{
				this.AbilityInfoUI.UpdateUI();
			}

			if(null != this.TeamSkillInfoUI)
			{
				this.TeamSkillInfoUI.UpdateUI();
			}
		}

		/// <summary>
		/// Called when [back button click].
		/// </summary>
		private void OnBackButtonClick()
		{
			PopLastPage();
			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
		}

		private void SetOuterButtons()
		{
			ContentPageSystem contentPageSystem = this.PageSystem as ContentPageSystem;
			if(contentPageSystem!=null)
			{
				contentPageSystem.ResetMainMenuButtons ();
				contentPageSystem.BackButton.SetActive(true);
				contentPageSystem.Title.SetActive(false);
			}
		}

		public override void PopLastPage ()
		{
			if(this.PageSystem!= null)
			{
				this.PageSystem.PopPage(m_BackAnimationFadeInHash, m_BackAnimationFadeOutHash);
			}
		}

		public void OnUpgradeButtonClick()
		{
			/// data
			if(this.AbilityInfoUI.NextLevelAbilityInfo.UnlockGold > (long)BagSystem.Instance.Gold)
			{
				UIUtility.ShowOKPage( "id_failed_to_unlock_ability_no_gold_title", "id_failed_to_unlock_ability_no_gold_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION);
				return;
			}
			else if(this.AbilityInfoUI.NextLevelAbilityInfo.UnlockSoul > (long)BagSystem.Instance.Soul)
			{
				UIUtility.ShowOKPage( "id_failed_to_unlock_ability_no_soul_title", "id_failed_to_unlock_ability_no_soul_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION);
				return;
			}
			else
			{
				UIUtility.ShowYesNoPage("id_changeability_unlockskill", "", "UpgradeSkillContent",
					MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
					OnYesButtonClicked, OnNoButtonClicked, OnMessageBoxCreatedCallback);
			}
		}

		public void OnYesButtonClicked()
		{
			int retry_times = 0;
			RequestItemSkillUnlock request = new RequestItemSkillUnlock(this.HeroInfo.GUID);
			ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(request, null);

			if(null != serverConnection)
			{
				serverConnection.CanConnectionFailedRetryHandler = delegate(int errorID)
				{
					// Retry times
					++retry_times;

					if(retry_times <= 3)
					{
						return true;
					}

					return false;
				};

				serverConnection.CanTimeOutRetryHandler = delegate()
				{
					return false;
				};

				serverConnection.ConnectionFailedHandler = delegate(int erroID, string erroMessage)
				{

				};

				serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
				{
					if(null != packetGroup && packetGroup.Contains<ReplyItemSkillUnlockPacket>())
					{
						ReplyItemSkillUnlockPacket response =  packetGroup.ReplyPacket<ReplyItemSkillUnlockPacket>();
						ulong guid = response.Data.GUID;
						int skillNumber = response.Data.UnlockSkillNumber;

						if(guid == this.HeroInfo.GUID)
						{
							this.HeroInfo.UnlockAbilityIndex = skillNumber;
							SetupCurrentAbility(this.AbilityInfoUI);
							this.HeroInfoUI.UpdateUI ();

							if(null != this.HeroInfoUI.Icon && null != this.HeroInfoUI.Icon.transform.parent)
							{
								this.StartCoroutine( UIUtility.PlayEffect( PathConfig.EFFECT_PREFABS_PATH + "PowerUp_Fx",  this.HeroInfoUI.Icon.transform.parent) );
							}

							AnalyticsManager.SendSkillUpgradeEvent(this.HeroInfo, this.HeroInfo.UnlockAbilityIndex);
						}
						else
						{
							Debug.LogError("Character GUID doesn't match");
						}

					}
					else
					{
						Debug.LogError("No packet returned");
					}

				};
			}
		}

		public void OnNoButtonClicked()
		{

		}

		public void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if(null != messageBoxComponent)
			{
				messageBoxComponent.SetLayoutHeight( 580);
				messageBoxComponent.SetYesButtonText("id_changeability_unlockskill");
				messageBoxComponent.SetNoButtonText("id_back");

				GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
				if(null != contentGameObject)
				{
					AbilityInfoUI abilityInfoUI = contentGameObject.GetComponent<AbilityInfoUI>();
					/// Setup Current Ability
					SetupCurrentAbility(abilityInfoUI);
				}
			}
		}

		public void OnReplaceButton()
		{
			if(PageSystem != null)
			{
				ArrayList pageContent = new ArrayList();
				pageContent.Add(this.HeroInfo);
				this.PageSystem.PushPage("EquipmentPage", "EquipmentPage", false, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);

				AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, false, false);
			}
		}
	}
}
