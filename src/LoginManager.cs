/*
 * Singleton that carries out the steps of the login flow and reports each result to FlowControlFSM
 * as an event: "Done" after the localization preload and the IAP notice, "Yes" or "No" after
 * login, account creation and level retry. Its read-only properties expose state kept by the
 * store, debug settings, player and recovery systems for the flow to test. Network steps go
 * through ServerConnection with retries allowed and map each failure or timeout to "No"; every
 * "Yes" also sends the login analytics event. m_EnterLevelSchema links LevelRetry to
 * LoadUnfinishedLevel.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class LoginManager : MonoBehaviour
    {
        public static LoginManager Instance
        {
            get; private set;
        }

        /// <summary>
        /// Receives every event this class sends; OnYes and OnNo send nothing when it is
        /// unassigned.
        /// </summary>
        [SerializeField]
        public PlayMakerFSM FlowControlFSM;

        /// <summary>
        /// Set only by a successful LevelRetry; LoadUnfinishedLevel retries with it when present
        /// and otherwise loads the unfinished level from saved data.
        /// </summary>
        private ReplyEnterLevelSchema m_EnterLevelSchema;

        #region IAP

        public bool IsIAPDone
        {
            get
            {
                return StoreSystem.Instance.IAPState == StoreSystem.InAPPPurchaseState.IDLE;
            }
        }

        #endregion IAP

        #region EntrySettings

        public bool ShowEntrySettings
        {
            get
            {
                return BaseDebugInfo.ShowDebugEntrySettings;
            }
        }

        #endregion EntrySettings
        
        #region PlayerInfo

        public bool HasPlayerInfo
        {
            get
            {
                return PlayerSystem.Instance.IsValid();
            }
        }
    
        #endregion PlayerInfo

        #region RetryLevel

        public int UnfinishedLevelState
        {
            get
            {
                return GameRecoveryManager.Instance.GetUnfinishedLevelState();
            }
        }

        #endregion RetryLevel

        #region Life Cycle Functions

        void Awake()
        {
            // The first instance becomes Instance; any later one destroys its own GameObject
            // immediately.
            if (null == Instance)
            {
                Instance = this;
            }
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }

            PreloadLocalizationData();
        }

        void Start()
        {
            // Loads saved player data from PlayerPrefs at Start, after Awake has run.
            GameDataParser.Instance.LoadFromPlayerPrefs();
            AudioManager.Instance.PlayMusic("bgm/soundbgm_0001", 1.0f, false);
        }

        #endregion Life Cycle Functions

        #region Preload Handler

        void PreloadLocalizationData()
        {
            SimpleResLoader loader = new SimpleResLoader(
                1, 4, "df.pb");

            // Localization is loaded only when a resource holding LocalizationContent was
            // returned.
            loader.notifyDone += delegate (ContentResource resource)
            {
                if (null != resource)
                {
                    LocalizationContent localizationContent = resource.GetData<LocalizationContent>(string.Empty);
                    if (null != localizationContent)
                    {
                        SSLocalization.Instance.Load(localizationContent);
                    }
                }

                // "Done" is sent whether or not anything was loaded, so the flow moves on without
                // localization data.
                FlowControlFSM.SendEvent("Done");
            };

            loader.Start();
        }

        #endregion Preload Handler

        #region IAP Handler

        public void ShowIAPInfoMessageBox()
        {
            // The key is written as soon as the box is shown, so the notice is not shown again
            // even if it was never confirmed.
            if (false == PlayerPrefs.HasKey("ShownIAPMessage"))
            {
                // Show Info alert this service will be available by the event.
                UIUtility.ShowOKPage("id_info", "id_entry_iap_message_ok", OnShownIAPMessageBox, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
                PlayerPrefs.SetInt("ShownIAPMessage", 1);
            }
            else
            {
                // Both paths end in OnShownIAPMessageBox, which sends "Done": directly here, or
                // when the box is confirmed.
                OnShownIAPMessageBox();
            }
        }

        void OnShownIAPMessageBox()
        {
            FlowControlFSM.SendEvent("Done");
        }

        #endregion IAP Handler

        #region PlayerInfo Handler

        public void UpdatePlayerInfo()
        {
            GameDataParser.Instance.SaveToPlayerPrefs();
        }

        #endregion PlayerInfo Handler

        #region Create Account Handler

        public void CreateNewAccount(string playerName)
        {
            // An empty or null name sends no request and no FSM event.
            if(false == string.IsNullOrEmpty(playerName))
            {
                var requestCreateNewAccount = new RequestCreateNewAccount(playerName);
                // Both retry handlers return true, so ServerConnection may retry failures and
                // timeouts before the failure or timeout handlers run.
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(requestCreateNewAccount, null);

                if (null != connection)
                {
                    connection.CanConnectionFailedRetryHandler = delegate (int errorID)
                    {
                        return true;
                    };

                    connection.CanTimeOutRetryHandler = delegate ()
                    {
                        return true;
                    };

                    connection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                    {
                        OnFailedToCreateAccount();
                    };

                    connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        // A reply can carry a LoginPacket and still count as failed when
                        // ValidatePlayerID rejects the stored IDs.
                        if (null != packetGroup && packetGroup.Contains<LoginPacket>() && ValidatePlayerID())
                        {
                            OnYes();
                        }
                        else
                        {
                            OnFailedToCreateAccount();
                        }
                    };

                    connection.ConnectionTimeOutHandler = delegate ()
                    {
                        OnFailedToCreateAccount();
                    };
                }
                else
                {
                    Debug.LogError("RequestCreateNewAccount error");
                }
            }
        }
        /// <summary>
        /// For bypass bug from backend. Current Bad Condition is 'PrivateID.Length = 37 or PlayerID.Length = 8'.
        /// </summary>
        bool ValidatePlayerID()
        {
            return (PlayerSystem.Instance.PlayerInfo.PrivateID.Length == 36 && PlayerSystem.Instance.PlayerInfo.PlayerID.Length == 9);
        }
        #endregion Create Account Handler

        #region Patch Handler

        public void Patch()
        {
            // After the patch page completes, localization is loaded again.
            PatchPage.Run(() =>
            {
                InitLocalization();
            });
        }
        #endregion Patch Handler

        #region ContentManager Handler
        
        public void InitContentManager()
        {
            // Saved game data is deserialized first; the skip flag stays on for the whole patch
            // run and is cleared only in the completion callback, before localization loads.
            GameRecoveryManager.Instance.DeserializeSavedGameData();
            ContentManager.IsSkipPatchTurnedOn = true;
            PatchPage.Run(() =>
            {
                ContentManager.IsSkipPatchTurnedOn = false;
                InitLocalization();
            });
        }
        #endregion ContentManager Handler

        #region Localization Handler

        public void InitLocalization()
        {
            SSLocalization.Instance.Load();
        }
        #endregion Localization Handler

        #region IAP Handler

        public void VarifyIAP()
        {
            StoreSystem.Instance.Initialize();
        }
        #endregion IAP Handler

        #region Login Handler
       
        public void Login()
        {
            var requestLogin = new RequestLogin();
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(requestLogin, null);

            if (null != connection)
            {
                // Same retry policy as account creation; any failure, timeout or reply without a
                // LoginPacket sends "No".
                connection.CanConnectionFailedRetryHandler = delegate (int errorID)
                {
                    return true;
                };

                connection.CanTimeOutRetryHandler = delegate ()
                {
                    return true;
                };

                connection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                {
                    OnNo();
                };

                connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup)
                {
                    if (null != packetGroup && packetGroup.Contains<LoginPacket>())
                    {
                        OnYes();
                    }
                    else
                    {
                        OnNo();
                    }
                };

                connection.ConnectionTimeOutHandler = delegate ()
                {
                    OnNo();
                };
            }
            else
            {
                Debug.LogError("RequestLogin error");
            }
        }

        void OnYes()
        {
            if (null != FlowControlFSM)
            {
                FlowControlFSM.SendEvent("Yes");
            }
            // Sent on every Yes, so it also follows account creation, continuing a level and a
            // successful level retry.
            AnalyticsManager.SendLoginEvent();
        }
        void OnFailedToCreateAccount()
        {
            // The error box is shown and player data is reset at once, but "No" is sent only when
            // the box is confirmed.
            UIUtility.ShowOKPage(
                "id_failed_to_create_account_ok_title", "id_failed_to_create_account_ok_content",
                () =>
                {
                    OnNo();
                },
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            PlayerSystem.Instance.ResetData();
        }

        /// <summary>
        /// Sends "No" only when FlowControlFSM is assigned; every failure path ends here.
        /// </summary>
        void OnNo()
        {
            if (null != FlowControlFSM)
            {
                FlowControlFSM.SendEvent("No");
            }
        }
        #endregion Login Handler

        #region LevelRetry Handler

        public void ShowContinueMessageBox()
        {          
            string messageTextContent;
            // Example: with localized text "Continue?" and level name "Forest", the message
            // becomes "Continue?\n[Forest]"; without the text or the name, the key itself is
            // shown.
            if (SSLocalization.Instance.TryGetString("id_login_continue_unfinished_level_yes_no_content", out messageTextContent)
                && false == string.IsNullOrEmpty(GameRecoveryManager.Instance.EnterLevelName))
            {
                messageTextContent = string.Format(messageTextContent + "\n[{0}]", GameRecoveryManager.Instance.EnterLevelName);
            }
            else
            {
                messageTextContent = "id_login_continue_unfinished_level_yes_no_content";
            }

            UIUtility.ShowYesNoPage(
                "id_login_continue_unfinished_level_yes_no_title", messageTextContent,
                null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                OnYes, OnNotContinueUnfinishedLevel);
        }

        /// <summary>
        /// Declining ends the flow with "No" and discards the saved recovery data.
        /// </summary>
        void OnNotContinueUnfinishedLevel()
        {
            OnNo();
            GameRecoveryManager.Instance.ClearData();
        }

        public void LoadUnfinishedLevel()
        {
            // Prefers the level info returned by LevelRetry over the locally saved unfinished
            // level.
            if (null != m_EnterLevelSchema)
            {
                GameRecoveryManager.Instance.RetryLevel(m_EnterLevelSchema);
            }
            else
            {
                GameRecoveryManager.Instance.DeserializeUnfinishedLevel();
            }
        }

        public void ShowResult()
        {
            // The skip flag is set before PatchPage.Run and cleared in the callback, before the
            // result is shown.
            ContentManager.IsSkipPatchTurnedOn = true;
            PatchPage.Run(() =>
            {
                ContentManager.IsSkipPatchTurnedOn = false;
                GameRecoveryManager.Instance.ShowResult();
                LevelControlComponent.ShowResultPage();
            });
        }

        public void LevelRetry()
        {
            // Asks the server whether the level recorded by GameRecoveryManager can still be
            // entered.
            var requestRetryLevel = new RequestRetryLevel(GameRecoveryManager.Instance.EnterLevelID);
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(requestRetryLevel, null);

            if (null != connection)
            {
                connection.CanConnectionFailedRetryHandler = delegate (int errorID)
                {
                    return true;
                };

                connection.CanTimeOutRetryHandler = delegate ()
                {
                    return true;
                };

                // Every outcome other than an existing level sends "No" and clears the recovery
                // data.
                connection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                {
                    OnNo();
                    GameRecoveryManager.Instance.ClearData();
                };

                connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup)
                {
                    if (null != packetGroup && packetGroup.Contains<ReplyRetryEnterLevel>())
                    {
                        ReplyRetryEnterLevel packet = packetGroup.ReplyPacket<ReplyRetryEnterLevel>();
                        // The level info is stored only when the server reports that the level
                        // still exists.
                        if (packet.Data.LevelExist)
                        {
                            m_EnterLevelSchema = packetGroup.ReplyPacket<ReplyRetryEnterLevel>().Data.LevelInfo;
                            OnYes();
                        }
                        else
                        {
                            OnNo();
                            GameRecoveryManager.Instance.ClearData();
                        }
                    }
                    else
                    {
                        OnNo();
                        GameRecoveryManager.Instance.ClearData();
                    }
                };

                connection.ConnectionTimeOutHandler = delegate ()
                {
                    OnNo();
                    GameRecoveryManager.Instance.ClearData();
                };
            }
            else
            {
                Debug.LogError("LevelRetry error");
            }
        }
        #endregion LevelRetry Handler

        #region Tutorial Handler
        public void StartUpTutorial()
        {
            TutorialLauncher.Play();
        }

        public void RecoverTutorialData()
        {
            GameRecoveryManager.Instance.RecoverTutorialData();
        }

        #endregion Tutorial Handler
    }
}
