/*
 * Shows one level entry in a level list: its name, wave count, up to three costs, a progress badge
 * and a blackout cover while the player cannot pay. SetLevelDetail pulls costs and labels from the
 * level content, or from the detail's own override costs. It sets the badge from LevelSystem's
 * play history and then applies the blackout through OnEnable. Update polls IsTriggerable every
 * frame and reapplies the cover only when the result differs from m_LastStatus. A click resets
 * difficulty and then forwards to a ButtonReference on the same object, or offers a stamina refill
 * when stamina is short.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class LevelItem : MonoBehaviour
    {
        public Text LevelName;
        public Text Wave;
        /// <summary>
        /// CostObjectList and CostAmountList are indexed by CostType cast to int, so both need at
        /// least three entries, in the order gold, soul, stamina.
        /// </summary>
        public List<GameObject> CostObjectList;
        public List<Text> CostAmountList;
        public Image ProgressStateImage;
        public GameObject BlackoutScreen;
        public GameObject DynamicLevelInfo;
        public Text BestRecord;
        /// <summary>
        /// Holds the triggerable value last applied to the blackout cover; Update compares it with
        /// the live value to detect a change.
        /// </summary>
        bool m_LastStatus = false;
        LevelFlowContent.LevelDetail m_LevelDetail;
        LevelTitleInfo.LEVEL_STATUS m_ProgessState;

        /// <summary>
        /// The member order matters because SetField uses each value as a list index: Gold 0, Soul
        /// 1, Stamina 2.
        /// </summary>
        enum CostType
        {
            Gold,
            Soul,
            Stamina,
        }
        /// <summary>
        /// All three costs stay 0 until SetLevelDetail runs, so an unset item passes the enough
        /// checks whenever the balances are not negative.
        /// </summary>
        public int CostStamina { get; private set; }
        public int CostGold { get; private set; }
        public int CostSoul { get; private set; }

        // -----------------------------------------------------------------------------
        // general interface
        // -----------------------------------------------------------------------------
        /// <summary>
        /// 是否是动态难度关卡
        /// </summary>
        public bool IsDynamicDifficultyLevel
        {
            get
            {
                // A type of 1 marks a dynamic difficulty level; with no detail set the item
                // reports false.
                return m_LevelDetail != null ? m_LevelDetail.type == 1 : false;
            }
        }

        /// <summary>
        /// check if current stamina is enough
        /// </summary>
        public bool IsEnoughStamina
        {
            get
            {
                // The cost must fit under both the cap and the current amount, so a cost of 25
                // with a cap of 20 is never enough, even after a refill.
                return (CostStamina <= PlayerSystem.Instance.MaxStamina) && (CostStamina <= PlayerSystem.Instance.Stamina);
            }
        }
        /// <summary>
        /// check if current gold number is enough
        /// </summary>
        public bool IsEnoughGold
        {
            get
            {
                return (CostGold <= BagSystem.Instance.Gold);
            }
        }
        /// <summary>
        /// check if current soul number is enough
        /// </summary>
        public bool IsEnoughSoul
        {
            get
            {
                return (CostSoul <= BagSystem.Instance.Soul);
            }
        }
        /// <summary>
        /// gets a value indicating whether current state of the level item is triggerable.
        /// </summary>
        /// <value><c>true</c> if is the level item is triggerable; otherwise, <c>false</c>.</value>
        public bool IsTriggerable
        {
            get
            {
                // This single flag drives both the blackout cover and whether a click opens the
                // level.
                return IsEnoughStamina && IsEnoughGold && IsEnoughSoul;
            }
        }

        public LevelTitleInfo.LEVEL_STATUS ProgessState
        {
            get
            {
                return m_ProgessState;
            }
            set
            {
                m_ProgessState = value;
                // Setting the state redraws the badge at once, so SetLevelDetail needs no separate
                // image call.
                SetProgressImage();
            }
        }

        // -----------------------------------------------------------------------------
        // MONO Functions
        // -----------------------------------------------------------------------------

        void Start()
        {
            SetProgressImage();
            var activeTexts = transform.GetComponentsInChildren<Text>();
            var activeImages = transform.GetComponentsInChildren<Image>();
            int counter = 0;
            if (activeTexts != null)
                counter += activeTexts.Length;
            if (activeImages != null)
                counter += activeImages.Length;
            counter = (counter == 0) ? 8 : counter;
            // Starting from the opposite of the live value forces the Update call below into its
            // change branch, so the cover is applied once at start.
            m_LastStatus = !IsTriggerable;

            Update();
        }

        void Update()
        {
            // Balances are read live from PlayerSystem and BagSystem, so checking every frame lets
            // the cover follow any change to them.
            if (m_LastStatus != IsTriggerable)
            {
                OnEnable();
            }
        }

        /// <summary>
        /// Besides Unity calling it on enable, Update and SetLevelDetail call it directly; storing
        /// the status keeps Update quiet until the status changes again.
        /// </summary>
        void OnEnable()
        {
            if (IsTriggerable)
            {
                LightUp();
            }
            else
            {
                BlackOut();
            }
            m_LastStatus = IsTriggerable;
        }

        // -----------------------------------------------------------------------------
        // Internal Functions
        // -----------------------------------------------------------------------------
        public void SetLevelDetail(LevelFlowContent.LevelDetail detail)
        {
            // A null detail leaves the labels and costs as they were; only the closing OnEnable
            // call still runs.
            m_LevelDetail = detail;
            if (m_LevelDetail != null)
            {
                // With no level content for this id, the item keeps its old labels, costs and
                // badge.
                LevelContent lc = ContentManager.Instance.GetLevelContent(m_LevelDetail.id);
                if (lc != null)
                {
                    LevelName.text = ContentLocaleTable.GetLevelName(lc.baseContent.id);
                    SetWave(lc.waveList.Count);

                    // Override costs come from the detail itself; otherwise gold and soul come
                    // from the level content and stamina from its first difficulty entry.
                    if (detail.isOverrideCost)
                    {
                        // Gold
                        SetField(CostType.Gold, detail.costCoin);
                        CostGold = detail.costCoin;

                        // Soul
                        SetField(CostType.Soul, detail.costSoul);

                        // Stamina
                        SetField(CostType.Stamina, detail.stamina);
                        CostGold = detail.costCoin;
                        CostSoul = detail.costSoul;
                        CostStamina = detail.stamina;
                    }
                    else
                    {
                        // level info only has one difficult
                        LevelContent.DifficultData difficult = lc.difficultList[0];

                        // Gold
                        SetField(CostType.Gold, lc.costCoin);
                        SetField(CostType.Soul, lc.costSoul);

                        // Stamina
                        SetField(CostType.Stamina, difficult.stamina);

                        // The cost properties feed the IsEnough checks, while SetField only
                        // affects what is drawn.
                        CostGold = lc.costCoin;
                        CostSoul = lc.costSoul;
                        CostStamina = difficult.stamina;
                    }

                    bool hasPassed = false;
					// Played and passed gives CLEAR, played but not passed gives NONE, which hides
					// the badge, and never played gives NEW.
					if (LevelSystem.Instance.HasPlayed(m_LevelDetail.id, out hasPassed))
					{
						if (hasPassed)
						{
							ProgessState = LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_CLEAR;
						}
						else
						{
							ProgessState = LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NONE;
						}
					}
					else
					{
						ProgessState = LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW;
					}

                    if (null != DynamicLevelInfo)
                    {
                        // The dynamic info panel shows only for type-1 levels, but the best record
                        // text below is still written for other levels.
                        DynamicLevelInfo.SetActive(IsDynamicDifficultyLevel);

                        if (null != BestRecord)
                        {
                            // The record is looked up by the composed level id rather than the raw
                            // id, and it is shown with one decimal place, so 3.46 becomes "3.5".
                            float val = DynamicLevelDifficultyStateSystem.Instance.GetBestRecord(LevelSystem.Instance.ComposeLevelID(detail.id));
                            BestRecord.text = string.Format("{0:0.0}", val);
                        }
                    }
                }
            }

            // The cover is re-evaluated even when no detail or content was found, so it matches
            // the current costs.
            OnEnable();
        }

        public void SetWave(int waveCount)
        {
            if (Wave != null)
            {
                Wave.text = waveCount.ToString();
            }
        }

        /// <summary>
        /// 设定一组数值
        /// </summary>
        private void SetField(CostType type, int cost)
        {
            // A zero or negative cost hides its icon group, but the amount text is still written.
            Text costText = CostAmountList[(int)type];
            GameObject cost_obj = CostObjectList[(int)type];
            // If either slot in the lists is null, that cost is neither shown nor hidden.
            if (null != cost_obj && null != costText)
            {
                cost_obj.SetActive(cost > 0);
                costText.text = cost.ToString();
            }

        }

        void SetProgressImage()
        {
            if (ProgressStateImage != null)
            {
                ImageSpriteLoader image_loader = ProgressStateImage.GetComponent<ImageSpriteLoader>();

                if (image_loader != null)
                {
                    // A status other than these three leaves the image as it was.
                    switch (ProgessState)
                    {
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NEW:
                            {
                                ProgressStateImage.gameObject.SetActive(true);
                                image_loader.SpriteName = "UI_New";
                                image_loader.LoadImage();
                            }
                            break;
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_CLEAR:
                            {
                                ProgressStateImage.gameObject.SetActive(true);
                                image_loader.SpriteName = "UI_Clear";
                                image_loader.LoadImage();
                            }
                            break;
                        case LevelTitleInfo.LEVEL_STATUS.LEVEL_STATUS_NONE:
                            {
                                ProgressStateImage.gameObject.SetActive(false);
                            }
                            break;
                    }
                }
            }
        }
        // -----------------------------------------------------------------------------
        // Other Private Functions
        // -----------------------------------------------------------------------------

        void BlackOut()
        {
            // The cover is toggled only when one is assigned; without it the item looks the same
            // whether or not the player can pay.
            if (null != BlackoutScreen)
            {
                BlackoutScreen.SetActive(true);
            }
        }
        void LightUp()
        {
            if (null != BlackoutScreen)
            {
                BlackoutScreen.SetActive(false);
            }
        }
        // -----------------------------------------------------------------------------
        // Button Click Function
        // -----------------------------------------------------------------------------
        public void OnButtonClick()
        {
            // Each time we click a level, reset the start and current level difficulty value
            LevelSystem.Instance.StartDifficulty = 1.0f;
            // These resets happen before the triggerable check, so even a blocked click sets both
            // difficulties back to 1.
            LevelSystem.Instance.Difficulty = 1.0f;

            if (IsTriggerable)
            {
                // The ButtonReference holds the target page name and id; when it is missing, the
                // click opens nothing and plays no sound.
                ButtonReference ButtonFunction = GetComponent<ButtonReference>();
                if (null != ButtonFunction)
                {
                    LevelSystem.Instance.IsDynamicDifficultyLevel = IsDynamicDifficultyLevel;
                    ButtonFunction.OnBtnClick();
                    AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
                }
            }
            else
            {
                // Show yes no page if stamina is not enough.
                if (!this.IsEnoughStamina)
                {
                    // Only a stamina shortage offers a refill; when only gold or soul is short,
                    // the click gives no response.
                    AskForRestoreStamina(() =>
                        {
                            // After a refill the stage opens only if gold, soul and the new
                            // stamina all suffice.
                            ButtonReference ButtonFunction = GetComponent<ButtonReference>();
                            if (null != ButtonFunction && IsTriggerable)
                            {
                                LevelSystem.Instance.IsDynamicDifficultyLevel = IsDynamicDifficultyLevel;
                                ButtonFunction.OnBtnClick();
                                AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1.0f, false, false);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Asks for restore stamina.
        /// </summary>
        public void AskForRestoreStamina(System.Action restoreFunction)
        {
            string title = "id_shop_page_restore_stamina_confirm_yes_no_title";
            string content = "id_shop_page_restore_stamina_confirm_yes_no_content";
            // The title and content are localization ids; Yes starts the server refill, while No
            // runs an empty handler.
            UIUtility.ShowYesNoPage(title, content, string.Empty,
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                () =>
                {
                    OnRestoreStaminaYes(restoreFunction);
                },
                () => { }, null);
        }

        /// <summary>
        /// Call back of restore stamina button, called if we confirm to restore the stamina.
        /// </summary>
        public void OnRestoreStaminaYes(System.Action restoreFunction)
        {
            // restore stamina via server packet
            ServerConnection conn = ServerConnection.CreateServerConnectionUI(new RequestStaminaRecover(), null);
            if (conn != null)
            {
                // restoreFunction runs only when the request succeeds with a non-null packet
                // group, so a failed refill leaves the level closed.
                conn.ConnectionSucceededHandler = (packetGroup) =>
                {
                    if (packetGroup != null)
                    {
                        if (restoreFunction != null)
                        {
                            restoreFunction();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Call back of restore stamina button, called if we refuse to restore the stamina.
        /// </summary>
        public void OnNo()
        {
            ;
        }
    }
}
