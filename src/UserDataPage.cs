/*
 * Shows the player's name, device model and current locale, and handles three change flows through
 * yes/no dialogs. The dialog-created callbacks capture the content components that the matching
 * Yes handlers later read. Name changes and device-code requests go through server connections
 * with retries turned off. A success reply updates the displayed name or shows the device code,
 * along with its remaining time computed from PlayerSystem data. A locale change asks twice, then
 * stores the new language and reloads EntryScene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class UserDataPage : UIPage
	{
		[SerializeField]
		protected GameObject m_UserLanguage;

		public Text UserName;

		public Text UserDevices;

		public Text UserLanguage;

		/// <summary>
		/// Holds the locale chosen in the first dialog for OnLocaleConfirmChangeYes, which runs
		/// from the second dialog.
		/// </summary>
		protected string m_NewLocale;

		/// <summary>
		/// Set by the dialog-created callbacks and read by the matching Yes handlers. It stays null
		/// until a dialog with that content has been created.
		/// </summary>
		protected ChangeNameContentComponent m_ChangeNameContentComponent;

		protected ChangeLocaleContentComponent m_ChangeLocaleContentComponent;

		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);
			SetOuterButtons();
			UpdateUserName();
			if (UserDevices != null)
			{
				UserDevices.text = SystemInfo.deviceModel;
			}
			if (UserLanguage != null)
			{
				UserLanguage.text = SSLocalization.Instance.GetCurrentLocaleDescription();
			}
			if (m_UserLanguage != null)
			{
				m_UserLanguage.SetActive(value: false);
			}
		}

		public override void ReActivePage()
		{
			base.ReActivePage();
			// Reapplies the title and back button set by InitPageContent when the page becomes
			// active again.
			SetOuterButtons();
		}

		public void OnNameChangeButtonClick()
		{
			UIUtility.ShowYesNoPage("id_change_name_page_confirm_yes_no_title", string.Empty, "ChangeNameContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnNameChangeYes, OnNo, OnChangeNameMessageBoxCreatedCallback);
		}

		public void OnDeviceChangeButtonClick()
		{
			bool flag = true;
			// A new code is requested only when none exists or the current one has run out.
			// Otherwise the existing code is shown again.
			if (!string.IsNullOrEmpty(PlayerSystem.Instance.PlayerInfo.ChangeDeviceCode) && GetChangeDeviceCodeRemainedTimeSpan().TotalSeconds > 0.0)
			{
				flag = false;
			}
			if (flag)
			{
				UIUtility.ShowYesNoPage("id_change_device_page_confirm_yes_no_title", "id_change_device_page_confirm_yes_no_content", string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnDeviceChangeYes, OnNo, null);
			}
			else
			{
				DisplayDeviceChangeInfo();
			}
		}

		public void OnLocaleChangeButtonClick()
		{
			UIUtility.ShowYesNoPage("id_change_locale_page_confirm_yes_no_title", string.Empty, "ChangeLocaleContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnLocaleChangeYes, OnNo, OnChangeLocaleMessageBoxCreatedCallback);
		}

		protected void UpdateUserName()
		{
			if (PlayerSystem.Instance.PlayerInfo != null && UserName != null)
			{
				UserName.text = PlayerSystem.Instance.PlayerInfo.Name;
			}
		}

		protected void UpdatePlayerName(string newName)
		{
			if (PlayerSystem.Instance.PlayerInfo != null)
			{
				// Updates the model first, then this page's label, then the text at the
				// PlayerInfo/PlayerName/Text scene path if that object exists.
				PlayerSystem.Instance.PlayerInfo.Name = newName;
				if (UserName != null)
				{
					UserName.text = PlayerSystem.Instance.PlayerInfo.Name;
				}
				GameObject gameObject = GameObject.Find("PlayerInfo/PlayerName/Text");
				if (gameObject != null)
				{
					Text component = gameObject.GetComponent<Text>();
					if (component != null)
					{
						component.text = PlayerSystem.Instance.PlayerInfo.Name;
					}
				}
			}
		}

		private void OnBackButtonClick()
		{
			PopLastPage();
			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1f, false, false);
		}

		private void SetOuterButtons()
		{
			// Only a ContentPageSystem has the shared back button and title. Under any other
			// system nothing changes.
			if (base.PageSystem is ContentPageSystem contentPageSystem)
			{
				contentPageSystem.ResetMainMenuButtons();
				contentPageSystem.BackButton.SetActive(value: true);
				contentPageSystem.Title.SetActive(value: true);
				contentPageSystem.SetTitleLocalizationID("id_title_userdatapage");
			}
		}

		protected void OnDeviceChangeYes()
		{
			AnalyticsManager.SendChangeSettingsEvent();
			ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestChangeDeviceCode(), null);
			if (serverConnection != null)
			{
				// Retries are turned off for both failure and timeout, so one failed attempt ends
				// the request.
				serverConnection.CanConnectionFailedRetryHandler = ((int errorID) => false);
				serverConnection.CanTimeOutRetryHandler = (() => false);
				serverConnection.ConnectionFailedHandler = delegate
				{
					if (PageSystem != null)
					{
						// On failure, pending page tasks are dropped and the end process is marked
						// finished with a false result.
						PageSystem.ClearNotProcessingTasks();
					}
					EndProcessResult = false;
					EndProcessDone = true;
				};
				serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
				{
					// The info dialog is shown only when the reply carries a non-empty code. It
					// reads the code and timing from PlayerInfo, not from the packet.
					if (packetGroup.Contains<ReplyChangeDeviceCodePacket>() && !string.IsNullOrEmpty(packetGroup.ReplyPacket<ReplyChangeDeviceCodePacket>().Data.InheritCode))
					{
						DisplayDeviceChangeInfo();
					}
				};
				serverConnection.ConnectionTimeOutHandler = delegate
				{
				};
			}
			else
			{
				Debug.LogError("RequestChangeDeviceCode error");
			}
		}

		protected void OnNo()
		{
		}

		protected void OnNameChangeYes()
		{
			// A missing content component, or a name that fails VerifyPlayerName, shows the error
			// dialog. An unchanged name sends nothing.
			if (!(m_ChangeNameContentComponent != null) || !PlayerSystem.Instance.VerifyPlayerName(m_ChangeNameContentComponent.PlayerName))
			{
				UIUtility.ShowOKPage("id_error_player_name_ok_title", "id_error_player_name_ok_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
			}
			else if (PlayerSystem.Instance.PlayerInfo != null && !m_ChangeNameContentComponent.PlayerName.Equals(PlayerSystem.Instance.PlayerInfo.Name))
			{
				// Captured before sending so the success handler applies the name that was
				// submitted.
				string new_name = m_ChangeNameContentComponent.PlayerName;
				ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestChangeName(m_ChangeNameContentComponent.PlayerName), null);
				if (serverConnection != null)
				{
					serverConnection.CanConnectionFailedRetryHandler = ((int errorID) => false);
					serverConnection.CanTimeOutRetryHandler = (() => false);
					serverConnection.ConnectionFailedHandler = delegate
					{
						if (PageSystem != null)
						{
							PageSystem.ClearNotProcessingTasks();
						}
						EndProcessResult = false;
						EndProcessDone = true;
					};
					serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{
						if (packetGroup != null && packetGroup.ReplyPacketSchema != null)
						{
							int count = packetGroup.ReplyPacketSchema.ServerPackets.Count;
							// Each reply packet with the expected ID applies the new name. Without
							// one, the name stays as it was.
							for (int i = 0; i < count; i++)
							{
								if (packetGroup.ReplyPacketSchema.ServerPackets[i].PacketID == 268435718)
								{
									UpdatePlayerName(new_name);
								}
							}
						}
					};
					serverConnection.ConnectionTimeOutHandler = delegate
					{
					};
				}
				else
				{
					Debug.LogError("RequestChangeName error");
				}
			}
		}

		protected void OnLocaleChangeYes()
		{
			// Without the locale content component there is nothing to read, so pressing Yes does
			// nothing.
			if (!(m_ChangeLocaleContentComponent != null))
			{
				return;
			}
			string currentLangage = SSLocalization.Instance.CurrentLangage;
			m_NewLocale = m_ChangeLocaleContentComponent.GetLocale();
			// An empty or unchanged locale ends here, with no second dialog.
			if (!string.IsNullOrEmpty(m_NewLocale) && !m_NewLocale.Equals(currentLangage))
			{
				string @string = SSLocalization.Instance.GetString("id_change_locale_page_double_confirm_yes_no_content");
				// The localized text takes {0} as the current locale description and {1} as the
				// chosen one.
				@string = string.Format(@string, SSLocalization.Instance.GetCurrentLocaleDescription(), m_ChangeLocaleContentComponent.GetLocaleDescription());
				UIUtility.ShowYesNoPage("id_change_name_page_confirm_yes_no_title", @string, string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnLocaleConfirmChangeYes, OnNo, null);
			}
		}

		protected void OnLocaleConfirmChangeYes()
		{
			// The language is stored before the entry scene starts loading asynchronously, so it
			// is already set when that scene loads.
			SSLocalization.Instance.CurrentLangage = m_NewLocale;
			Application.LoadLevelAsync("EntryScene");
		}

		protected TimeSpan GetChangeDeviceCodeRemainedTimeSpan()
		{
			// Counts whole seconds since the timestamp and subtracts them from CodeRemainTime.
			// With 86400 remaining and 3600 elapsed, the span is 82800 s (23 hours), and it turns
			// negative once the code has expired.
			int num = (int)(DateTime.Now - PlayerSystem.Instance.ReceiveCodeRemainTimeStamp).TotalSeconds;
			return new TimeSpan(0, 0, (int)(PlayerSystem.Instance.PlayerInfo.CodeRemainTime - num));
		}

		protected void DisplayDeviceChangeInfo()
		{
			TimeSpan changeDeviceCodeRemainedTimeSpan = GetChangeDeviceCodeRemainedTimeSpan();
			string @string = SSLocalization.Instance.GetString("id_change_device_page_applied_content");
			// The format arguments are player ID {0}, code {1}, days {2}, hours {3} and minutes
			// {4}. Seconds are dropped, so 82800 s shows as 0, 23, 0.
			@string = string.Format(@string, PlayerSystem.Instance.PlayerInfo.PlayerID, PlayerSystem.Instance.PlayerInfo.ChangeDeviceCode, changeDeviceCodeRemainedTimeSpan.Days, changeDeviceCodeRemainedTimeSpan.Hours, changeDeviceCodeRemainedTimeSpan.Minutes);
			UIUtility.ShowOKPage("id_change_device_page_confirm_yes_no_title", @string, null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
		}

		protected void OnChangeNameMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if (messageBoxComponent != null)
			{
				// Runs when the dialog is built, before any Yes press, so OnNameChangeYes can read
				// the entered name from the captured component.
				messageBoxComponent.SetYesButtonText("id_confirm");
				messageBoxComponent.SetNoButtonText("id_cancel");
				GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
				if (contentGameObject != null)
				{
					m_ChangeNameContentComponent = contentGameObject.GetComponent<ChangeNameContentComponent>();
				}
			}
		}

		protected void OnChangeLocaleMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if (messageBoxComponent != null)
			{
				messageBoxComponent.SetYesButtonText("id_confirm");
				messageBoxComponent.SetNoButtonText("id_cancel");
				GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
				if (contentGameObject != null)
				{
					// Captured for OnLocaleChangeYes. If the dialog has no content object, the
					// field keeps its earlier value.
					m_ChangeLocaleContentComponent = contentGameObject.GetComponent<ChangeLocaleContentComponent>();
				}
			}
		}
	}
}
