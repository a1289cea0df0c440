/*
 * Drives one server request through a PlayMaker FSM and shows the message boxes for each outcome.
 * CreateServerConnectionUI builds the UI and disables page buttons, then SendRequest subscribes to
 * the requester's callbacks and fires "Request". From then on the FSM calls the public methods
 * here (MakeRequest, the OnShow... boxes, the Can...Retry checks, the Handle... methods and
 * OnExit). Requester callbacks and box buttons only send named events back to the FSM or reload
 * EntryScene. OnFailure stores the error id and text that later boxes read, and the static
 * ConnectionStatus is shared by every instance.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GalriVo.Inverse
{
    // handle non-protobuf message in this class, include login, timeout, connection failed...
    public class ServerConnection : MonoBehaviour
    {
        /// <summary>
        /// Every requester callback and most button handlers act only by sending this FSM a named
        /// event, so with it unassigned they do nothing, and SendRequest does not subscribe or
        /// start at all.
        /// </summary>
        public PlayMakerFSM FSM;

        /// <summary>
        /// Default heading, message and button layout for the retry and timeout boxes. It is passed
        /// by ref so an update handler can overwrite any field before the box is filled; the
        /// defaults are localization id strings.
        /// </summary>
        public struct MessageBoxOption
        {
            public string heading;
            public string message;

            public MessageBoxComponent.MessageBoxType type;
        }

        public enum Status
        {
            Success = 1,
            Failed = 2,
            Timeout = 3,
            Unknown = 4,
        }

        public delegate void ConnectionSucceededDelegate(ServerRepliedPacketGroup packetGroup);

        public delegate void ConnectionFailedDelegate(int erroID, string erroMessage);

        public delegate void ConnectionTimeOutDelegate();

        /// <summary>
        /// Gets the stored error id and text together with the default option, and may rewrite the
        /// option in place.
        /// </summary>
        public delegate void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref MessageBoxOption messageboxOption);

        public delegate void UpdateTimeOutMessageDelegate(ref MessageBoxOption messageboxOption);

        public delegate bool CanConnectionFailedRetryDelegate(int errorID);

        public delegate bool CanTimeOutRetryDelegate();

        /// <summary>
        /// CanFailedRetry passes it the stored error id; when unset, no failure counts as
        /// retryable.
        /// </summary>
        public CanConnectionFailedRetryDelegate CanConnectionFailedRetryHandler;

        /// <summary>
        /// CanTimeOutRetry consults this; when unset, a timeout is never retryable.
        /// </summary>
        public CanTimeOutRetryDelegate CanTimeOutRetryHandler;

        public UpdateRetryConnectionMessageDelegate UpdateRetryConnectionMessageHandler;

        public UpdateTimeOutMessageDelegate UpdateTimeOutMessageHandler;

        public ConnectionFailedDelegate ConnectionFailedHandler;

        public ConnectionSucceededDelegate ConnectionSucceededHandler;

        public ConnectionTimeOutDelegate ConnectionTimeOutHandler;

        private ClientRequester m_Requester;

        /// <summary>
        /// Set only by OnFailure and never cleared afterwards, so it stays 0 until the first
        /// failure and keeps its value after a later success.
        /// </summary>
        private int m_ErrorID = 0;

        private string m_ErrorMessage = string.Empty;

        /// <summary>
        /// When true, OnShowErrorMessageBox sends "Exit" at once instead of showing a box.
        /// </summary>
        public bool HideErrorMessageBox = false;

        /// <summary>
        /// These codes pick the FSM event in OnFailure and are formatted into
        /// "id_server_error_code_{n}" content keys by the matching boxes.
        /// </summary>
        public readonly int INVALID_SESSION_ID = 256;

        public readonly int DEVICE_CHANGED = 262;

        public readonly int FAILED_TO_LOGIN = 259;

        public readonly int NO_PLAYER_DATA_IN_DATABASE = 265;

        public readonly int FAILED_TO_RELOGIN = 263;

        /// <summary>
        /// Static so the RetryableErrorCode initializer can refer to it. An instance field
        /// initializer cannot read instance fields, which is also why 259 is written there as a
        /// literal instead of FAILED_TO_LOGIN.
        /// </summary>
        public static readonly int ERR_CONTENT_VERSION_OLD = 6;

        public static readonly int ERR_CONTENT_WAIT_SWAP = 8;

        /// <summary>
        /// GivenMessageBoxType checks membership only, so a repeated entry makes no difference.
        /// Because 0 is listed, a retry box shown before any failure is recorded gets Yes/No.
        /// </summary>
        private int[] RetryableErrorCode =
        {
            0,
            ClientRequester.REQUEST_ERROR_ON_CONNECTION,
            ClientRequester.REQUEST_ERROR_ON_SERVER_REPLY,
            ClientRequester.REQUEST_ERROR_ON_TIMEOUT,
            ClientRequester.REQUEST_ERROR_ON_TIMEOUT,
            ERR_CONTENT_WAIT_SWAP,   // Server need retry
            259,
            260,
        };

        /// <summary>
        /// Static, so every instance shares it. CreateServerConnectionUI resets it to Unknown, and
        /// the Handle... methods set the final result.
        /// </summary>
        public static Status ConnectionStatus = Status.Unknown;

        /// <summary>
        /// Returns null when the prefab fails to load, instantiation fails or the instance lacks
        /// this component, and re-enables page buttons in those cases. On success the buttons stay
        /// disabled until the FSM calls OnExit. Without addTo, the instance goes under
        /// "MessageBoxCanvas" if that object exists, otherwise it stays at the scene root. Passing
        /// false to SetParent keeps the prefab's local layout.
        /// </summary>
        public static ServerConnection CreateServerConnectionUI(ClientRequester request, GameObject addTo = null)
        {
            GameObject prefab = Resources.Load(string.Format("{0}ServerConnectionUI", PathConfig.UI_PREFABS_PATH)) as GameObject;
            if (null != prefab)
            {
                GameObject uiInstance = GameObject.Instantiate(prefab);
                if (null != uiInstance)
                {
                    if (null != addTo)
                    {
                        uiInstance.transform.SetParent(addTo.transform, false);
                    }
                    else
                    {
                        var canvasObj = GameObject.Find("MessageBoxCanvas");
                        if (null != canvasObj)
                        {
                            uiInstance.transform.SetParent(canvasObj.transform, false);
                        }
                    }

                    UIPageManager.Instance.EnalbePageButtons(false);

                    var serverUI = uiInstance.GetComponent<ServerConnection>();
                    if (null != serverUI)
                    {
                        // The request is handed over before the status reset below, so
                        // ConnectionStatus reads Unknown once this returns.
                        serverUI.SendRequest(request);

                        // reset
                        ConnectionStatus = Status.Unknown;
                        return serverUI;
                    }
                }
            }
            UIPageManager.Instance.EnalbePageButtons(true);
            return null;
        }

        /// <summary>
        /// Does nothing when the requester is null, FSM is unassigned, or the same requester is
        /// passed again, so one requester is subscribed once. The callbacks are attached before
        /// "Request" is sent so that any reply reaches the FSM.
        /// </summary>
        private void SendRequest(ClientRequester requester)
        {
            var prevRequester = m_Requester;
            // keep requester; 
            m_Requester = requester;
            if (m_Requester != null && null != FSM && prevRequester != requester)
            {
                m_Requester.OnSuccess += OnSuccess;
                m_Requester.OnTimeOut += OnTimeOut;
                m_Requester.OnFailure += OnFailure;
                m_Requester.OnMaintenance += OnMaintenance;
                // clear previous request;
                StopCoroutine("WaitForReply");

                FSM.SendEvent("Request");
            }
        }

        /// <summary>
        /// FSM end-state action: notifies the external handler with the error id and text stored by
        /// OnFailure, then records Failed.
        /// </summary>
        public void HandleConnectionFailed()
        {
            if (null != ConnectionFailedHandler)
            {
                ConnectionFailedHandler(m_ErrorID, m_ErrorMessage);
            }
            ConnectionStatus = Status.Failed;
        }

        /// <summary>
        /// Hands the requester's RepliedPacketGroup to the success handler; the call is skipped
        /// without a requester, but the status still becomes Success.
        /// </summary>
        public void HandleConnectionSucceeded()
        {
            if (null != ConnectionSucceededHandler && null != m_Requester)
            {
                ConnectionSucceededHandler(m_Requester.RepliedPacketGroup);
            }
            ConnectionStatus = Status.Success;
        }

        /// <summary>
        /// Notifies the timeout handler, if any, then records Timeout.
        /// </summary>
        public void HandleConnectionTimeOut()
        {
            if (null != ConnectionTimeOutHandler)
            {
                ConnectionTimeOutHandler();
            }
            ConnectionStatus = Status.Timeout;
        }

        /// <summary>
        /// FSM action that sends the request and starts polling; it is a no-op until SendRequest
        /// has stored a requester.
        /// </summary>
        public void MakeRequest()
        {
            if (m_Requester != null)
            {
                m_Requester.MakeRequest();
                StartCoroutine(WaitForReply());
            }
        }

        /// <summary>
        /// Calls m_Requester.WaitForReply() once per frame and ends when it returns anything other
        /// than WaitingForReply; the result is not used further. The coroutine ends immediately
        /// when there is no requester.
        /// </summary>
        IEnumerator WaitForReply()
        {
            if (m_Requester != null)
            {
                while (m_Requester.WaitForReply() == ClientRequester.Status.WaitingForReply)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Lets the FSM choose between the retry path and the error path for the last failure.
        /// </summary>
        public bool CanFailedRetry()
        {
            if (CanConnectionFailedRetryHandler != null)
            {
                return CanConnectionFailedRetryHandler(m_ErrorID);
            }
            return false;
        }

        public bool CanTimeOutRetry()
        {
            if (CanTimeOutRetryHandler != null)
            {
                return CanTimeOutRetryHandler();
            }
            return false;
        }

        /// <summary>
        /// The box defaults to Yes/No. Yes sends "Yes"; No and OK both send "No", so if the handler
        /// switches the type to OK, OK acts as cancel.
        /// </summary>
        public void OnShowTimeoutMessageBox()
        {
            var messageBox = MessageBoxComponent.CreateMessageBox("TimeoutMessageBox", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            if (null != messageBox)
            {
                // set default timeout message
                MessageBoxOption option;
                option.heading = "id_server_connection_default_timeout_title";
                option.message = "id_server_connection_default_timeout_message";
                option.type = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO;
                if (null != UpdateTimeOutMessageHandler)
                {
                    UpdateTimeOutMessageHandler(ref option);
                }

                messageBox.SetMessageBoxActive(true);
                messageBox.SetTitle(option.heading);
                messageBox.SetContentText(option.message);
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(option.type);
                messageBox.HandleYesEventDelegate = () => { if (null != FSM) FSM.SendEvent("Yes"); };
                messageBox.HandleNoEventDelegate = () =>  { if (null != FSM) FSM.SendEvent("No"); };
                messageBox.HandleOKEventDelegate =  () =>  { if (null != FSM) FSM.SendEvent("No"); };
            }
        }

        /// <summary>
        /// No button type, the edge button hidden and no click handlers, so nothing in this class
        /// dismisses this box or sends the FSM an event from it.
        /// </summary>
        public void OnShowMaintenanceMessageBox()
        {
            var messageBox = MessageBoxComponent.CreateMessageBox("ServerMaintenance", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                messageBox.SetTitle("id_server_connection_maintenance_message_title");
                messageBox.SetContentText("id_server_connection_maintenance_message_content");
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE);
                messageBox.SetEdgeButtonActive(false);
            }
        }

        /// <summary>
        /// The message comes from the stored error and the layout from GivenMessageBoxType. For
        /// example, error 6 is not retryable, so the box shows OK, and OK sends "No".
        /// </summary>
        public void OnShowRetryMessageBox()
        {
            var messageBox = MessageBoxComponent.CreateMessageBox("RetryMessageBox", true); ;
            if (null != messageBox)
            {
                // set default retry message
                MessageBoxOption option;
                option.heading = "id_server_connection_default_retry_connection_title";
                option.message = GetDefaultErrorMessageContent();
                option.type = GivenMessageBoxType(m_ErrorID);
                if (null != UpdateRetryConnectionMessageHandler)
                {
                    UpdateRetryConnectionMessageHandler(m_ErrorID, m_ErrorMessage, ref option);
                }

                messageBox.SetMessageBoxActive(true);
                messageBox.SetTitle(option.heading);
                messageBox.SetContentText(option.message);
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(option.type);
                messageBox.SetYesButtonText("id_retry");
                messageBox.SetNoButtonText("id_cancel");
                messageBox.HandleYesEventDelegate = () => { if (null != FSM) FSM.SendEvent("Yes"); };
                messageBox.HandleNoEventDelegate = () => { if (null != FSM) FSM.SendEvent("No"); };
                messageBox.HandleOKEventDelegate = () => { if (null != FSM) FSM.SendEvent("No"); };
            }
        }

        /// <summary>
        /// Linear scan of RetryableErrorCode. For example, 8 (ERR_CONTENT_WAIT_SWAP) gives YESNO
        /// and 265 gives OK.
        /// </summary>
        public MessageBoxComponent.MessageBoxType GivenMessageBoxType(int errorCode)
        {
            for (int i = 0; i < RetryableErrorCode.Length; ++i)
            {
                if (errorCode == RetryableErrorCode[i])
                {
                    return MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO;
                }
            }
            return MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK;
        }

        void OnSuccess(ServerRepliedPacketGroup group)
        {
            if (null != FSM)
                FSM.SendEvent("Success");
        }

        void OnMaintenance()
        {
            if (null != FSM)
                FSM.SendEvent("Maintenance");
        }

        void OnTimeOut()
        {
            if (null != FSM)
                FSM.SendEvent("TimeOut");
        }

        /// <summary>
        /// Stores the error before sending any event because the boxes opened by later FSM states
        /// read m_ErrorID and m_ErrorMessage. An empty message is replaced by the text for
        /// "id_server_error_code_{id}". If that lookup comes back empty or still contains
        /// "id_server_error_code_", the "id_server_error_default" text is used. For example, an id
        /// with no entry of its own ends up with the default text.
        /// </summary>
        void OnFailure(int errorID, string errorMessage)
        {
            m_ErrorID = errorID;
            m_ErrorMessage = errorMessage;

            if (String.IsNullOrEmpty(m_ErrorMessage))
            {
                string errorMessageID = String.Format("id_server_error_code_{0}", m_ErrorID);
                m_ErrorMessage = SSLocalization.Instance.GetString(errorMessageID);

                if (String.IsNullOrEmpty(m_ErrorMessage) || (!String.IsNullOrEmpty(m_ErrorMessage) && m_ErrorMessage.Contains("id_server_error_code_")))
                {
                    m_ErrorMessage = SSLocalization.Instance.GetString("id_server_error_default");
                }
            }

            if (null != FSM)
            {
                // Checked in order, each code maps to one event: 262 DeviceChanged, 256
                // SessionIDError, 263 ReloginFailed, 259 or 265 NoPlayerDBOrID&UUIDError, 6
                // ContentVersionOld, and any other code Failure.
                if (m_ErrorID == DEVICE_CHANGED)
                {
                    FSM.SendEvent("DeviceChanged");
                }
                else if (m_ErrorID == INVALID_SESSION_ID)
                {
                    FSM.SendEvent("SessionIDError");
                }
                else if (m_ErrorID == FAILED_TO_RELOGIN)
                {
                    FSM.SendEvent("ReloginFailed");
                }
                else if (m_ErrorID == FAILED_TO_LOGIN || m_ErrorID == NO_PLAYER_DATA_IN_DATABASE)
                {
                    FSM.SendEvent("NoPlayerDBOrID&UUIDError");
                }
                //content version is old, show message box and back to entry scene to download new one.
                else if (m_ErrorID == ERR_CONTENT_VERSION_OLD)
                {
                    FSM.SendEvent("ContentVersionOld");
                }
                else
                {
                    FSM.SendEvent("Failure");
                }
            }
        }

        /// <summary>
        /// Either path ends with "Exit" to the FSM; when the box is shown, "Exit" is sent only once
        /// OK is clicked.
        /// </summary>
        public void OnShowErrorMessageBox()
        {
            if (HideErrorMessageBox)
            {
                if (null != FSM)
                {
                    FSM.SendEvent("Exit");
                }
            }
            else
            {
                var messageBox = MessageBoxComponent.CreateMessageBox("ErrorMessageBox", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                if (null != messageBox)
                {
                    messageBox.SetMessageBoxActive(true);
                    // set title
                    messageBox.SetTitle("id_error");

                    // set content
                    messageBox.SetContentText(GetDefaultErrorMessageContent());
                    messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                    messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                    messageBox.HandleOKEventDelegate = () =>
                    {
                        if (null != FSM)
                            FSM.SendEvent("Exit");
                    };

                }
            }
        }

        string GetDefaultErrorMessageContent()
        {
            return GetDefaultErrorMessageContent(m_ErrorID, m_ErrorMessage);
        }

        /// <summary>
        /// Fills the localized template with {0} = message and {1} = id. For example, a template
        /// "{0} ({1})" with "Timeout" and 3 gives "Timeout (3)". Returns an empty string when the
        /// template is missing.
        /// </summary>
        public static string GetDefaultErrorMessageContent(int id, string message)
        {
            string errorMessageContent = SSLocalization.Instance.GetString("id_server_connection_default_retry_connection_message");
            if (!string.IsNullOrEmpty(errorMessageContent))
            {
                return string.Format(errorMessageContent, message, id);
            }
            else
            {
                return string.Empty;
            }
        }

        // FSM callback
        public void OnExit()
        {
            // Re-enables the page buttons that CreateServerConnectionUI disabled.
            UIPageManager.Instance.EnalbePageButtons(true);
        }

        /// <summary>
        /// OK resets player data, saves it and loads EntryScene without sending the FSM anything.
        /// The content is the key string for code 262.
        /// </summary>
        public void OnShowDeviceChangedMessageBox()
        {
            var messageBox = MessageBoxComponent.CreateMessageBox("DeviceChanged", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                // set title
                messageBox.SetTitle("id_error");

                messageBox.SetContentText(string.Format("id_server_error_code_{0}", DEVICE_CHANGED));
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                messageBox.HandleOKEventDelegate = () =>
                {
                    PlayerSystem.Instance.ResetData();
                    GameDataParser.Instance.SaveToPlayerPrefs();
                    Application.LoadLevelAsync("EntryScene");
                };
            }
        }

        public void OnShowContentVersionIsOldMessageBox()
        {
            // OK goes straight to EntryScene; the FSM receives no event from this box.
            var messageBox = MessageBoxComponent.CreateMessageBox("ContentVersionIsOld", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                // set title
                messageBox.SetTitle("id_error");

                messageBox.SetContentText(string.Format("id_server_error_code_{0}", ERR_CONTENT_VERSION_OLD));
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                messageBox.HandleOKEventDelegate = () => { Application.LoadLevelAsync("EntryScene"); };
            }
        }

        /// <summary>
        /// Yes clears recovery data and reloads EntryScene, while No returns control to the FSM.
        /// </summary>
        public void OnShowSessionIDErrorMessageBox()
        {
            var messageBox = MessageBoxComponent.CreateMessageBox("SessionIDError", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                // set title
                messageBox.SetTitle("id_error");

                messageBox.SetContentText(string.Format("id_server_error_code_{0}", INVALID_SESSION_ID));
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);
                messageBox.HandleYesEventDelegate = () =>
                {
                    GameRecoveryManager.Instance.ClearData();
                    Application.LoadLevelAsync("EntryScene");
                };
                messageBox.HandleNoEventDelegate = () => { if (null != FSM) FSM.SendEvent("No"); };
            }
        }

        public void OnShowReloginFailedMessageBox()
        {

            // OK clears recovery data and loads EntryScene; no FSM event is sent.
            var messageBox = MessageBoxComponent.CreateMessageBox("FailedToRelogin", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                // set title
                messageBox.SetTitle("id_error");

                messageBox.SetContentText(string.Format("id_server_error_code_{0}", FAILED_TO_RELOGIN));
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                messageBox.HandleOKEventDelegate = () =>
                {
                    GameRecoveryManager.Instance.ClearData();
                    Application.LoadLevelAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// When PlayerInfo is null, the box is still shown with an empty player ID in the content.
        /// </summary>
        public void OnShowPlayerIDAndResetPlayerDataMessageBox()
        {
            //show messagebox
            var messageBox = MessageBoxComponent.CreateMessageBox("FailedToRelogin", true); ;
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                // set title
                messageBox.SetTitle("id_error");
                // Template arguments: {0} is the localized text for the stored error (reached
                // through 259 or 265) and {1} is the player ID.
                string messageContent = SSLocalization.Instance.GetString("id_server_error_show_playerid_reset_data");
                string errorMessageID = String.Format("id_server_error_code_{0}", m_ErrorID);
                messageContent = string.Format(messageContent, SSLocalization.Instance.GetString(errorMessageID), PlayerSystem.Instance.PlayerInfo != null ? PlayerSystem.Instance.PlayerInfo.PlayerID : string.Empty);
                messageBox.SetContentText(messageContent);
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                // Same exit as the device-changed box: reset player data, save and load
                // EntryScene.
                messageBox.HandleOKEventDelegate = () =>
                {
                    PlayerSystem.Instance.ResetData();
                    GameDataParser.Instance.SaveToPlayerPrefs();
                    Application.LoadLevelAsync("EntryScene");
                };
            }
        }
    }
}
