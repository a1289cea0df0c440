/*
 * Entry page shown before the main menu. It fades itself in, shows a tap-to-start image, and once
 * starting is allowed loads content and switches to the MainMenu scene. It works with a PlayMaker
 * FSM on a scene object named "LoadingFlowControl", found in InitPageContent: the page sends
 * "Done" when initialised and "Start" when the start button is pressed, so OnStartButtonClicked
 * does nothing before InitPageContent has found it. The change-device flow opens a yes/no box
 * whose created callback captures its ChangeDeviceContentComponent, and the Yes handler builds a
 * change-device request from that component's player ID and code.
 */
using System.Collections;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class InverseEntryPage : UIPage
    {
        /// <summary>
        /// 設定是否可以點下開始按鈕開始遊戲
        /// </summary>
        public bool CanStartTheGame
        {
            get
            {
                return m_CanStartTheGame;
            }
            set
            {
                m_CanStartTheGame = value;
                // Every assignment, even of the same value, starts a new fade from alpha 0.
                FadeInInformationUI();
            }
        }

        /// <summary>
        /// 設定是否顯示Tap to start的影像
        /// </summary>
        public bool ShowTapToStart
        {
            // Write-only; the image is toggled only when a TapToStartImage is assigned.
            set
            {
                if (null != TapToStartImage)
                {
                    TapToStartImage.SetActive(value);
                }
            }
        }

        /// <summary>
        /// 處理將POP至前一個畫面的事件。
        /// </summary>
        public override void OnBackKeyClicked()
        {
            // The quit prompt appears only after starting is allowed; before that the back key is
            // ignored.
            if (CanStartTheGame)
            {
                BackKeyHandlerComponent.ShowQuitMessageBox();
            }
        }
    
        /// <summary>
        /// 初始化頁面的要內容。注意：AddPage時，PageSystem會自動執行此函數。
        /// </summary>        
        /// <param name="pageContent">pageContent為要初始化頁面的內容資料。
        /// 此為參考型別，在函數內所作的改變會回傳。
        /// </param>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            // Matches the image to the current start flag; the fade sets it again each time
            // CanStartTheGame is assigned.
            ShowTapToStart = m_CanStartTheGame;

            GameObject obj = GameObject.Find("LoadingFlowControl");
            if (null != obj)
            {
                m_FlowControlFMS = obj.GetComponent<PlayMakerFSM>();
                if(null != m_FlowControlFMS)
                {
                    // The cached FSM is also used by OnStartButtonClicked and the change-device
                    // success handler.
                    m_FlowControlFMS.SendEvent("Done");
                }
            }
        }

        /// <summary>
        /// 按下開始按鈕時的事件處理
        /// </summary>
        public void OnStartButtonClicked()
        {
            if (m_FlowControlFMS != null)
            {
                m_FlowControlFMS.SendEvent("Start");
            }
        }

        /// <summary>
        /// 開始遊戲。
        /// </summary>
        public void StartTheGame()
        {
            if (CanStartTheGame)
            {
                // Content loading is started asynchronously, then only the first land's map icons
                // are queued before the scene switch.
                ContentManager.Instance.AsyncLoadAllHeroAndItemContents();

                PreloadMapItems(0);

                // 進入遊戲MAP場景
                Application.LoadLevel("MainMenu");
            }
        }
        
        /// <summary>
        /// 更換私有碼
        /// </summary>
        public void ChangeDevice()
        {
            // OnMessageBoxCreatedCallback stores the box content's ChangeDeviceContentComponent,
            // without which OnChangeDeviceYes does nothing.
            UIUtility.ShowYesNoPage(
                "id_entry_page_change_device_confirm_yes_no_title",
                string.Empty,
                "ChangeDeviceContent",
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                OnChangeDeviceYes,
                OnChangeDeviceNo,
                OnMessageBoxCreatedCallback);
        }
        #region Change Device Handler

        /// <summary>
        /// 處理選擇更換私有碼後的確認事件
        /// </summary>
        protected void OnChangeDeviceYes()
        {
            if (null != m_ChangeDeviceContentComponent)
            {
                // The player ID is recorded on PlayerSystem before the request is sent, whatever
                // its outcome.
                PlayerSystem.Instance.ChangeDevicePlayerID = m_ChangeDeviceContentComponent.PlayerID;

                ServerConnection connection = ServerConnection.CreateServerConnectionUI(
                    new RequestChangeDevice(m_ChangeDeviceContentComponent.PlayerID, m_ChangeDeviceContentComponent.Code.ToUpper()), null);

                if (null != connection)
                {
                    // Both retry handlers return false, so a failed or timed-out request is not
                    // retried.
                    connection.CanConnectionFailedRetryHandler = delegate(int errorID)
                    {
                        return false;
                    };

                    connection.CanTimeOutRetryHandler = delegate()
                    {
                        return false;
                    };

                    connection.ConnectionFailedHandler = delegate(int erroID, string erroMessage)
                    {
                        if(null != PageSystem)
                        {
                            // On failure, pending page tasks are cleared and the inherited
                            // end-process flags report a finished, unsuccessful process.
                            PageSystem.ClearNotProcessingTasks();
                        }
                        EndProcessResult = false;
                        EndProcessDone = true;
                    };

                    connection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
                    {
                        // Only a reply holding a non-empty private code counts as success; any
                        // other reply leaves the flow where it is.
                        if (packetGroup.Contains<ReplyDevicePrivateCodePacket>())
                        {
                            if (false == string.IsNullOrEmpty(packetGroup.ReplyPacket<ReplyDevicePrivateCodePacket>().Data.PrivateCode))
                            {
                                AnalyticsManager.SendDidChangeDeviceEvent();
                                
                                if (null != m_FlowControlFMS)
                                {
                                    m_FlowControlFMS.SendEvent("Login");
                                }

                                //先紀錄已經更換裝置了，連線異常時再接回privateID
                                PlayerPrefs.SetString("DeviceChanged", "true");
                                // Saving writes the flag to disk immediately rather than waiting
                                // until the application quits.
                                PlayerPrefs.Save();
                            }
                        }
                    };

                    // A timeout is ignored: no retry, no event and no flag change.
                    connection.ConnectionTimeOutHandler = delegate()
                    {
                    };
                }
                else
                {
                    Debug.LogError("RequestChangeDevice error");
                }
            }
        }

        /// <summary>
        /// 處理選擇更換私有碼後的否定事件
        /// </summary>
        protected void OnChangeDeviceNo()
        {
        }

        /// <summary>
        /// 處理MessageBox被產生後的callback
        /// </summary>
        /// <param name="messageBoxComponent">產生的MessageBox</param>
        protected void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if (null != messageBoxComponent)
            {
                messageBoxComponent.SetLayoutHeight(600);
                messageBoxComponent.SetYesButtonText("id_confirm");
                messageBoxComponent.SetNoButtonText("id_cancel");

                GameObject obj = messageBoxComponent.GetContentGameObject();
                if (null != obj)
                {
                    // Kept for OnChangeDeviceYes; if the box content lacks this component, the
                    // field becomes null and Yes does nothing.
                    m_ChangeDeviceContentComponent = obj.GetComponent<ChangeDeviceContentComponent>();
                }
            }
        }
        #endregion Change Device Handler

        #region Preload Handler
        /// <summary>
        /// index selects the land in the level flow content and must be a valid index into lands;
        /// StartTheGame passes 0.
        /// </summary>
        private void PreloadMapItems(int index)
        {
            LevelFlowContent content = ContentManager.Instance.GetLevelFlowContent();
            if (null != content)
            {
                LevelFlowContent.LevelLand landInfo = content.lands[index];

                // Load land link icon
                string factionImageName = ContentManager.Instance.GetImageName(landInfo.linkImageID);
                // Each image is requested by the name GetImageName returns for its link image ID:
                // first the land's own link icon, then one per faction.
                ContentResLoadManager.Instance.Load(factionImageName);

                // Load faction link icons
                int numOfFactions = landInfo.factions.Count;
                for (int l = 0; l < numOfFactions; ++l)
                {
                    LevelFlowContent.LevelFaction factionInfo = landInfo.factions[l];

                    factionImageName = ContentManager.Instance.GetImageName(factionInfo.linkImageID);
                    ContentResLoadManager.Instance.Load(factionImageName);
                }
            }
        }
        #endregion Preload Handler

        #region Fade in Component
        public void FadeInInformationUI()
        {
            StartCoroutine(FadeInAnimation(FadeInStartGameUITime));
        }

        /// <summary>
        /// Example: with duration 1 started at Time.time 10, animation_time is 11; at Time.time
        /// 10.5 alpha is 1 - 0.5/1 = 0.5, and it rises once per frame.
        /// </summary>
        IEnumerator FadeInAnimation(float duration)
        {
            var group = GetComponent<CanvasGroup>();

            if (null != group)
            {
                group.alpha = 0f;

                float animation_time = duration + Time.time;
                // The tap-to-start image is updated here only when the page has a CanvasGroup.
                ShowTapToStart = m_CanStartTheGame;

                while (Time.time < animation_time)
                {
                    group.alpha = 1 - ((animation_time - Time.time) / duration);
                    yield return new WaitForEndOfFrame();
                }

                // The loop stops before alpha reaches exactly 1, so the final value is set here.
                group.alpha = 1f;
            }
        }
        #endregion Fade in Component

        public GameObject TapToStartImage;
        /// <summary>
        /// Fade-in length in seconds, measured against Time.time.
        /// </summary>
        [SerializeField]
        protected float FadeInStartGameUITime = 1f;


        private bool m_CanStartTheGame = false;
        private ChangeDeviceContentComponent m_ChangeDeviceContentComponent;
        protected PlayMakerFSM m_FlowControlFMS;
    }
}
