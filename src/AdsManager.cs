/*
 * Runs rewarded video ads through Unity Ads for a table of ad slots read from the game config.
 * Each slot has its own cooldown, saved in PlayerPrefs so it survives restarts. The Instance
 * getter creates the component on a persistent GameObject and builds the slot table at once
 * through Initialize, while the SDK itself is started later in Start. ShowAds checks a slot,
 * starts its cooldown and stores its id in m_RequestID. UnityAdsVideoCompleted later reads that id
 * and either runs the callback registered for the slot or asks the server for the reward and shows
 * it in a popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace GalriVo.Inverse
{
    public class AdsManager : MonoBehaviour
    {
        /// <summary>
        /// Id of the slot whose ad was last shown, written by ShowAds and read by
        /// UnityAdsVideoCompleted; it holds one id only, so each ShowAds replaces the previous
        /// value.
        /// </summary>
        protected int m_RequestID;
        /// <summary>
        /// Keyed by config id; stays null if config was not loaded, and every caller checks for that.
        /// </summary>
        protected Dictionary<int, AdsInfo> m_AdsInfoList;

        private static AdsManager m_Instance;
        /// <summary>
        /// Creates the manager on first access and fills the slot table right away; if the config
        /// is not loaded by then, m_AdsInfoList stays null and every slot query answers as if the
        /// slot were unknown.
        /// </summary>
        public static AdsManager Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    GameObject go = new GameObject("AdsManager");
                            
                    // AddComponent runs Awake at once but Start only on a later frame, so
                    // Initialize below runs before the SDK is initialized in Start.
                    m_Instance = go.AddComponent<AdsManager>() as AdsManager;
                            
                    if (null != m_Instance)
                    {
                        m_Instance.Initialize();
                    }
                            
                    ManagerList.Instance.AddInToList(go);
                            
                    // Keeps the object, and with it the slot table and registered callbacks,
                    // across scene loads.
                    DontDestroyOnLoad(go);
                }
                        
                return m_Instance;
            }
        }

        private AdsManager()
        {
        }

        void Start()
        {
            // On platforms without ad support the SDK is not initialized here, and the isReady
            // checks gate ShowAds, IsAvailableToShowAds and GetAdsCDTime.
            if (Advertisement.isSupported)
            {
                Advertisement.allowPrecache = true;

                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            }
        }

        /// <summary>
        /// Builds a fresh table from adsList keyed by each entry's RequestID, so calling it again
        /// drops callbacks registered earlier. A repeated id makes Dictionary.Add throw
        /// ArgumentException, which ends the loop with the remaining entries left out. The result
        /// is true whether or not a config was loaded.
        /// </summary>
        public bool Initialize()
        {
            if (null != ContentManager.Instance.ConfigContent && null != ContentManager.Instance.ConfigContent.adsList)
            {
                m_AdsInfoList = new Dictionary<int, AdsInfo>();

                for (int i = 0; i < ContentManager.Instance.ConfigContent.adsList.Count; ++i)
                {
                    var info = new AdsInfo(ContentManager.Instance.ConfigContent.adsList[i]);

                    if (null != info)
                    {
                        m_AdsInfoList.Add(info.RequestID, info);
                    }
                }
            }

            return true;
        }

        public void ShowAds(int requestID)
        {
            // All five checks must pass: SDK ready, table built, id known, slot enabled and
            // cooldown over; otherwise the call does nothing and gives no sign of it.
            if (Advertisement.isReady() && null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID)
                && m_AdsInfoList[requestID].IsEnabled && DateTime.Now >= m_AdsInfoList[requestID].NextAllowedRequestTime)
            {
                var showOptions = new ShowOptions();

                showOptions.resultCallback = UnityAdsVideoCompleted;

                m_RequestID = m_AdsInfoList[requestID].RequestID;
                
                Advertisement.Show(m_AdsInfoList[requestID].PlacementID, showOptions);
                // The cooldown starts when the ad is requested, not when it ends: with CDTime 30
                // and a show at 12:00, the slot reopens at 12:30 whatever the result.
                m_AdsInfoList[requestID].NextAllowedRequestTime = DateTime.Now.AddMinutes(m_AdsInfoList[requestID].CDTime);

                // PlayerPreferenceKey is already formatted, so for id 7 this gives "Ads_007", the
                // same key AdsInfo reads at the next launch.
                var prefKey = string.Format(m_AdsInfoList[requestID].PlayerPreferenceKey, m_RequestID);
                // Saved with the current culture's DateTime format; AdsInfo parses it with the
                // culture of the next launch, and a time that no longer parses frees the slot.
                PlayerPrefs.SetString(prefKey, m_AdsInfoList[requestID].NextAllowedRequestTime.ToString());
                PlayerPrefs.Save();

                // Page buttons stay disabled until UnityAdsVideoCompleted turns them back on,
                // which it does for every result.
                UIPageManager.Instance.EnalbePageButtons(false);

                AnalyticsManager.SendShowAdvertisementEvent(m_AdsInfoList[requestID].PlacementID);
            }
        }

        /// <summary>
        /// Unlike ShowAds it does not look at IsEnabled, so a disabled slot whose cooldown is over
        /// reports true while ShowAds still refuses it.
        /// </summary>
        public bool IsAvailableToShowAds(int requestID)
        {
            if (Advertisement.isReady() && null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID))
            {
                return DateTime.Now >= m_AdsInfoList[requestID].NextAllowedRequestTime;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gives 0 while Initialize has built no table (no config loaded).
        /// </summary>
        public int GetAdsGoldAmount(int requestID)
        {
            if (null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID))
            {
                return m_AdsInfoList[requestID].Gold;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same lookup as GetAdsGoldAmount: 0 for an unknown id or a table not yet built.
        /// </summary>
        public int GetAdsSoulAmount(int requestID)
        {
            if (null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID))
            {
                return m_AdsInfoList[requestID].Soul;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Formats the remaining cooldown from the TimeSpan's Hours, Minutes and Seconds. Days are
        /// dropped, so 25 hours left reads "01 : 00 : 00". Once the cooldown has passed the parts
        /// go negative, e.g. 5 seconds past gives "00 : 00 : -05". Before the SDK is ready it
        /// returns a localized loading text, and for an unknown id "00 : 00 : 00".
        /// </summary>
        public string GetAdsCDTime(int requestID)
        {
            if (Advertisement.isReady())
            {
                if (null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID))
                {
                    var deltaTime = m_AdsInfoList[requestID].NextAllowedRequestTime - DateTime.Now;

                    return string.Format("{0} : {1} : {2}", deltaTime.Hours.ToString("00"), deltaTime.Minutes.ToString("00"), deltaTime.Seconds.ToString("00"));
                }
            }
            else
            {
                return SSLocalization.Instance.GetString("id_shoppage_loading_ads");
            }

            return "00 : 00 : 00";
        }

        /// <summary>
        /// Replaces any earlier callback of the slot; an unknown id or a missing table drops the
        /// callback silently. With a callback set, a watched ad runs it instead of asking the
        /// server for the reward, and passing null brings back the server path.
        /// </summary>
        public void RegisterCallback(int requestID, Action callback)
        {
            if (null != m_AdsInfoList && m_AdsInfoList.ContainsKey(requestID))
            {
                var info = m_AdsInfoList[requestID];
                if (null != info)
                {
                    info.Callback = callback;
                }
            }
        }

        /// <summary>
        /// Result handler passed to Advertisement.Show. It acts on m_RequestID, so it rewards the
        /// slot last passed to ShowAds. Finished and Skipped both count as watched, while a failed
        /// show only re-enables the buttons.
        /// </summary>
        protected void UnityAdsVideoCompleted(ShowResult result)
        {
            UIPageManager.Instance.EnalbePageButtons(true);

            if (result == ShowResult.Finished || result == ShowResult.Skipped)
            {
                if (null != m_AdsInfoList && m_AdsInfoList.ContainsKey(m_RequestID))
                {
                    if (null != m_AdsInfoList[m_RequestID].Callback)
                    {
                        m_AdsInfoList[m_RequestID].Callback();
                    }
                    else
                    {
                        // Sends RequestAdsReward with the slot id cast to uint; the handlers
                        // assigned below answer the connection's outcomes.
                        var serverConnectionUI = ServerConnection.CreateServerConnectionUI(new RequestAdsReward((uint)m_RequestID), null);

                        if (null != serverConnectionUI)
                        {
                            // Retries after a connection failure or a timeout are always allowed,
                            // while the failure and timeout handlers themselves do nothing, so no
                            // message is shown for them here.
                            serverConnectionUI.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate((int errorID) => { return true; });
                            serverConnectionUI.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate(() => { return true; });
                            serverConnectionUI.ConnectionFailedHandler = new ServerConnection.ConnectionFailedDelegate((int erroID, string erroMessage) => { });
                            serverConnectionUI.ConnectionSucceededHandler = new ServerConnection.ConnectionSucceededDelegate((ServerRepliedPacketGroup packetGroup) =>
                                {
                                    // The popup needs both a ReplyAdsRewardPacket in the reply and
                                    // a localized content template; without either, the reward
                                    // goes through without a popup.
                                    if (true == packetGroup.Contains<ReplyAdsRewardPacket>())
                                    {
                                        var content = string.Empty;
                                        SSLocalization.Instance.TryGetString("id_shop_page_ads_reward_content", out content);

                                        if (false == string.IsNullOrEmpty(content))
                                        {
                                            var replyAdsRewardPacket = packetGroup.ReplyPacket<ReplyAdsRewardPacket>();

                                            var rewardString = string.Empty;
                                            // Only the first positive currency is shown, checked
                                            // in the order gold, soul, crystal: a reply with 100
                                            // gold and 5 soul shows only the gold line.
                                            if (replyAdsRewardPacket.Data.Gold > 0)
                                            {
                                                SSLocalization.Instance.TryGetString("id_shop_page_ads_reward_content_gold", out rewardString);

                                                if (false == string.IsNullOrEmpty(rewardString))
                                                {
                                                    rewardString = string.Format(rewardString, replyAdsRewardPacket.Data.Gold);
                                                }
                                            }
                                            else if (replyAdsRewardPacket.Data.Soul > 0)
                                            {
                                                SSLocalization.Instance.TryGetString("id_shop_page_ads_reward_content_soul", out rewardString);

                                                if (false == string.IsNullOrEmpty(rewardString))
                                                {
                                                    rewardString = string.Format(rewardString, replyAdsRewardPacket.Data.Soul);
                                                }
                                            }
                                            else if (replyAdsRewardPacket.Data.Crystal > 0)
                                            {
                                                SSLocalization.Instance.TryGetString("id_shop_page_ads_reward_content_crystal", out rewardString);

                                                if (false == string.IsNullOrEmpty(rewardString))
                                                {
                                                    rewardString = string.Format(rewardString, replyAdsRewardPacket.Data.Crystal);
                                                }
                                            }
                                            else if (null != replyAdsRewardPacket.Data.Items)
                                            {

                                            }

                                            // When no reward text was built, no popup appears;
                                            // otherwise the reward text fills the template's {0}.
                                            if (false == string.IsNullOrEmpty(rewardString))
                                            {
                                                content = string.Format(content, rewardString);

                                                UIUtility.ShowOKPage("id_shop_page_ads_reward_title", content, null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
                                            }
                                        }
                                    }
                                });
                            serverConnectionUI.ConnectionTimeOutHandler = new ServerConnection.ConnectionTimeOutDelegate(() => { });
                        }
                        else
                        {
                            Debug.LogError("RequestAdsReward error");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-slot state built from one config entry: placement, reward amounts, cooldown in
        /// minutes, the next time it may be shown and the callback set through RegisterCallback.
        /// </summary>
        public class AdsInfo
        {
            public int RequestID;
            public string PlacementID;
            public string PlayerPreferenceKey;
            public float CDTime;
            public DateTime NextAllowedRequestTime;
            public bool IsEnabled;
            public int Gold;
            public int Soul;
            public Action Callback;

            /// <summary>
            /// Key pattern for the saved next allowed time, padded to three digits: id 7 gives
            /// "Ads_007", id 1234 gives "Ads_1234".
            /// </summary>
            protected readonly string m_Prefix = "Ads_{0:000}";

            /// <summary>
            /// A null entry leaves every field at its default, so the slot gets id 0, is disabled
            /// and has no key.
            /// </summary>
            public AdsInfo(ConfigContent.AdsItem adsItem)
            {
                if (null != adsItem)
                {
                    PlacementID = adsItem.placement;
                    RequestID = adsItem.id;
                    CDTime = adsItem.cooldown;
                    Gold = adsItem.reward.coin;
                    Soul = adsItem.reward.soul;
                    PlayerPreferenceKey = string.Format(m_Prefix, RequestID);

                    // A saved time that cannot be parsed is treated like a missing entry. With no
                    // saved entry, the slot is available right
                    // away.
                    DateTime savedTime;
                    NextAllowedRequestTime = (PlayerPrefs.HasKey(PlayerPreferenceKey) && DateTime.TryParse(PlayerPrefs.GetString(PlayerPreferenceKey), out savedTime)) ? savedTime : DateTime.Now;
                    // IsEnabled is read only by ShowAds; the other queries ignore it.
                    IsEnabled = adsItem.enabled;
                }
            }
        }
    }
}
