/*
 * Difficulty picker for the current level. A slider chooses a difficulty in steps of 0.1, and the
 * page shows its stamina and gold cost, its reward drops and a marker for the recommended
 * difficulty before starting the battle. InitPageContent reads the level's difficulty list and
 * standard gold, wires the slider and Go button, queues loading of the reward units and shows a
 * loading page until notifyLoadComplete reaches UpdatePageData. Slider changes go through
 * OnDifficultyValueChanged, which plays coin effects and calls UpdateUI; UpdateUI derives the
 * costs and rebuilds the drop list only when the whole-number difficulty changes. OnGo copies the
 * difficulty and the displayed gold cost into LevelSystem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class DynamicLevelPage : UIPage {

		public Image RewardCoin;
		public List<BagItem> DropItems;
		public List<GameObject> DropAnimations;
		public Slider DifficultySlider;
		public Text CostGoldAmount;
		public Text CostStaminaAmount;
		public Text DifficultyText;
		public Button GoButton;
		public Image GoButtonImage;
		public Text GoButtonText;
		public GameObject ResourceNotEnoughPanel;
		public ParticleSystem CoinDropParticle;
		public ParticleSystem CoinDropLightParticle;
		public Animator RewardAnimator;
		public GameObject DropCoinEffect;

		public GameObject RecommendBarObject;

        public List<Animator> DigitAnimationList;

        #region Static const value

		/// <summary>
		/// Added before RoundToInt, which rounds halves to even, so a product such as 12.5 rounds
		/// up to 13 instead of down to 12.
		/// </summary>
		private static readonly float EPSILON = 0.0001f;
        /// <summary>
        /// Difficulties above this value leave the Go button disabled and greyed.
        /// </summary>
        private static readonly float LIMITED_DIFFICULITY = 4f;
        private static readonly string DISABLED_BUTTON_IMAGE = "UI_Button01_enable";
        private static readonly string ENABLED_BUTTON_IMAGE = "UI_Button01_Green";
		private static readonly string DROP_GOLD_SOUND_EFFECT = "game/soundgame_0011";
		private static readonly string ITEM_CHANGED_SOUND_EFFECT = "game/soundgame_0004";
		private static readonly string DIFFICULTY_CHANGE_SOUND_EFFECT = "game/soundgame_0026";
        private static readonly Color GREEN_TEXT = new Color(0.706f, 1f, 0.51f);
        private static readonly Color GREY_TEXT = new Color(0.62f, 0.62f, 0.62f);
        #endregion

        private List<LevelContent.DifficultData> m_DifficultyDataList;
		/// <summary>
		/// Kept at one decimal and starting at 1; difficulty d maps to list index floor(d - 1).
		/// </summary>
		private float m_CurrentDifficulty = 1f;
		private int m_StandardGoldAmount = 0;
		private readonly int m_RunAnimation = Animator.StringToHash("Run");
		/// <summary>
		/// -1 matches no real index, so the first UpdateUI always fills the drop list.
		/// </summary>
		private int m_LastDifficultyIndex = -1;
        /// <summary>
        /// Whole-number difficulty marks used by PlayCoinDropAnimation, seeded with 1 on first use.
        /// </summary>
        private Stack<int> m_DifficultyMarker = new Stack<int>();

		public override void InitPageContent (ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

			LevelContent levelContent = ContentManager.Instance.GetLevelContent(LevelSystem.Instance.Level.id);
			m_DifficultyDataList = levelContent.difficultList;
            m_StandardGoldAmount = levelContent.standardGold;


			if(null != DifficultySlider)
			{
				DifficultySlider.onValueChanged.AddListener(OnDifficultyValueChanged);
			}

			if(null != GoButton)
			{
				GoButton.onClick.AddListener(OnGo);
			}

			SetOuterButtons();

            foreach (var datum in m_DifficultyDataList)
            {
                foreach (var item in datum.rewardList)
                {
                    // Only nonzero reward unit ids are queued for loading.
                    if(item!=0)
                        ContentManager.Instance.AddLoadContent(item, 21, true);
                }
            }

            
            // UpdatePageData hides the loading page and refreshes the UI once the queued content
            // has loaded.
            ContentManager.Instance.notifyLoadComplete += UpdatePageData;
                         
			
            if (ContentManager.Instance.LoadGo(true))
			{
				// The loading page is shown only when LoadGo returns true.
				UIUtility.ShowLoadingPage(true);
			}
			SetRecommendBarPosition();
		}
        
        public void UpdatePageData() {
            UIUtility.ShowLoadingPage(false);
            
            UpdateUI();             
        }
		public override void ReActivePage ()
		{
			base.ReActivePage ();
			UpdateUI();
			SetOuterButtons();
		}
		
		void OnBackButtonClick()
		{
			PopLastPage ();
			AudioManager.Instance.PlaySound (AudioManager.EventType.ClickBack);
		}

		void SetOuterButtons()
		{
			ContentPageSystem pageSystem = PageSystem as ContentPageSystem;
			if (pageSystem != null)
			{
				pageSystem.ResetMainMenuButtons ();
				pageSystem.BackButton.SetActive (true);
				pageSystem.Title.SetActive (true);

				pageSystem.SetTitleLocalizationID("id_title_dynamiclevelpage");
			}
		}

		void OnDifficultyValueChanged(float newValue)
		{
			// Rounds to one decimal, e.g. 2.37 becomes 2.4, so slider moves within the same tenth
			// change nothing.
			float newDifficulty = (float)System.Math.Round(newValue, 1);
			if(m_CurrentDifficulty != newDifficulty)
			{
				if(null != CoinDropParticle && null != CoinDropLightParticle)
				{
					if(newDifficulty > m_CurrentDifficulty)
					{
                        float deltaDifficulty = newDifficulty - m_CurrentDifficulty;
						// Emits five coin particles per whole step gained, e.g. going from 2.0 to
						// 2.4 emits round(0.4 * 5) = 2.
						CoinDropParticle.Emit(Mathf.RoundToInt(deltaDifficulty * 5f));
						CoinDropLightParticle.Clear();
						CoinDropLightParticle.Emit(1);

						// The drop sound starts only while at most four copies are already
						// playing.
						if(4 >= AudioManager.Instance.GetNumberOfPlayingSfxAudioSourcesFromPoolByName(DROP_GOLD_SOUND_EFFECT))
						{
							AudioManager.Instance.PlaySound(DROP_GOLD_SOUND_EFFECT, 1f, false);
						}
					}
					else
					{
						// Lowering the difficulty clears both particle systems and stops the drop
						// sound.
						CoinDropParticle.Clear();
						CoinDropLightParticle.Clear();
						AudioManager.Instance.StopSoundByName(DROP_GOLD_SOUND_EFFECT);
					}
				}
				m_CurrentDifficulty = newDifficulty;
                if (DigitAnimationList != null)
                {
                    // Compared with m_LastDifficultyIndex before UpdateUI updates it, so the digit
                    // animation and sound run only when the whole-number part changes. For
                    // example, 2.9 to 3.0 moves the index from 1 to 2.
                    int index = Mathf.FloorToInt(m_CurrentDifficulty - 1f);
                    if (m_LastDifficultyIndex != index){
                    DigitAnimationList[index].Play("digitalAni");
                    AudioManager.Instance.PlaySound(DIFFICULTY_CHANGE_SOUND_EFFECT, 1f, false);
                    }
                }
                UpdateUI();
            }	
		}

        private void PlayCoinDropAnimation(float lastDifficulty, float currentDifficulty)
        {
            // Markers hold whole-number difficulties; the top of the stack is the highest mark
            // reached.
            int index = Mathf.FloorToInt(currentDifficulty);

            if(m_DifficultyMarker.Count <= 0)
            {
                m_DifficultyMarker.Push(1);
            }
            
            if(m_DifficultyMarker.Peek() < index)
            {
                // Only entering [4,5), [7,8) or 9 and above pushes a mark and shows the drop
                // effect, which hides itself after one second. For example, with 1 on top, moving
                // to 4.2 pushes 4.
                if ((currentDifficulty >= 4 && currentDifficulty < 5) || (currentDifficulty >= 7 && currentDifficulty < 8) ||
                    (currentDifficulty >= 9))
                {
                    if (!DropCoinEffect.activeInHierarchy)
                    {
                        DropCoinEffect.SetActive(true);
                        StartCoroutine(WaitForOneSecond(DropCoinEffect));
                    }

                    m_DifficultyMarker.Push(Mathf.FloorToInt(currentDifficulty));
                }
            }
            else if(m_DifficultyMarker.Peek() > index)
            {
                DropCoinEffect.SetActive(false);
                // Moving below the top pops every mark above the new whole number and hides the
                // effect at once, e.g. moving to 3.1 pops 4.
                while (m_DifficultyMarker.Peek() > index)
                {
                    m_DifficultyMarker.Pop();
                }
            }
        }

        private IEnumerator WaitForOneSecond(GameObject effect)
        {
            yield return new WaitForSeconds(1f);
            // The null check also catches an effect destroyed during the wait.
            if(null != effect)
            {
                effect.SetActive(false);
            }
        }

        /// <summary>
        /// Recursive total gold for fully passing zones 0 to difficultyZone, with
        /// currentStandardCoin returning that zone's per-tenth step price. Zone 0 costs
        /// standardGold * 10 with step price round(standardGold * rate[0]). Each later zone adds
        /// ten times its own step price, which is the previous step price times its rate. With 100
        /// and rates 1.5 and 2, zone 1 gives 1000 + round(150 * 2) * 10 = 4000. Zones outside the
        /// config list give 0.
        /// </summary>
        private int GetBasedCoinBet(int difficultyZone, int standardGold, out int currentStandardCoin)
        {
            if (difficultyZone < 0)
            {
                currentStandardCoin = 0;
                return 0;
            }
            else if (difficultyZone < ContentManager.Instance.ConfigContent.levelCoinData.Count)
            {
                if (difficultyZone > 0)
                {
                    int lastStandardCoin = 0;
                    int result = GetBasedCoinBet(difficultyZone - 1, standardGold, out lastStandardCoin);
                    currentStandardCoin = Mathf.RoundToInt(lastStandardCoin * ContentManager.Instance.ConfigContent.levelCoinData[difficultyZone].pointRate + DynamicLevelPage.EPSILON);
                    return result + currentStandardCoin * 10;
                }
                else
                {
                    currentStandardCoin = Mathf.RoundToInt(standardGold * ContentManager.Instance.ConfigContent.levelCoinData[difficultyZone].pointRate + DynamicLevelPage.EPSILON);
                    return standardGold * 10;
                }
            }
            else
            {
                currentStandardCoin = 0;
                return 0;
            }

        }

        private int GetLevelCoinBet(float difficulty, int standardGold)
        {
            // Below 1, and exactly 1, cost nothing. Between 1 and 2, each tenth costs
            // standardGold, e.g. 1.3 with 100 gives 3 * 100 = 300.
            if (difficulty >= 1)
            {
                if (difficulty < 2)
                {
                    if(difficulty == 1)
                    {
                        return 0;
                    }
                    return Mathf.RoundToInt(difficulty * 10f) % 10 * standardGold;
                }
                else if (difficulty - 1 == ContentManager.Instance.ConfigContent.levelCoinData.Count)
                {
                    int usedDiffculty = Mathf.FloorToInt(difficulty - 2);
                    int notUsedCoin = 0;
                    int baseBetCoin = GetBasedCoinBet(usedDiffculty, standardGold, out notUsedCoin);
                    return baseBetCoin;
                }
                else
                {
                    int usedDiffculty = Mathf.FloorToInt(difficulty - 2);
                    if (usedDiffculty >= 0 && usedDiffculty < ContentManager.Instance.ConfigContent.levelCoinData.Count)
                    {
                        int currentStandardCoin = 0;
                        int baseBetCoin = GetBasedCoinBet(usedDiffculty, standardGold, out currentStandardCoin);
                        // Above 2 the cost is the zone totals below plus each tenth at the next
                        // zone's step price. With 100 and rates 1.5 and 2, a difficulty of 2.4
                        // gives 1000 + 4 * round(150 * 2) = 2200.
                        int nextStandardCoin = Mathf.RoundToInt(currentStandardCoin * ContentManager.Instance.ConfigContent.levelCoinData[usedDiffculty + 1].pointRate + DynamicLevelPage.EPSILON);
                        return baseBetCoin + Mathf.RoundToInt(difficulty * 10f) % 10 * nextStandardCoin;
                    }
                }
            }
            return 0;
        }
		
		void UpdateUI()
		{
			// The int cast truncates, so 2.4 takes the stamina at index 1.
			int staminaAmount = m_DifficultyDataList != null ? m_DifficultyDataList[(int)m_CurrentDifficulty - 1].stamina : 0;
            int goldAmount = GetLevelCoinBet(m_CurrentDifficulty, m_StandardGoldAmount);

            if ((null != RewardAnimator) && (null != DifficultySlider))
			{
				// Scrubs the Run state to the slider's normalized position instead of playing it
				// over time.
				RewardAnimator.Play(m_RunAnimation, 0, DifficultySlider.normalizedValue);
			}

            if (null != CostStaminaAmount)
            {
				CostStaminaAmount.text = staminaAmount.ToString();
               
            }
			
			if(null != CostGoldAmount)
			{
                CostGoldAmount.text = goldAmount.ToString();
			}

			if(null != DifficultyText)
			{
				DifficultyText.text = m_CurrentDifficulty.ToString("0.0");
			}

            SetGoButtonUI();
			
			if(null != ResourceNotEnoughPanel)
			{
				// The panel shows when stamina or gold falls short of the current cost.
				ResourceNotEnoughPanel.SetActive(!CanEnterDifficultyLevel(staminaAmount, goldAmount));
			}
				
			int currentDifficultyIndex = Mathf.FloorToInt(m_CurrentDifficulty - 1f);
			if(m_LastDifficultyIndex != currentDifficultyIndex)
			{
				// DropItems and DropAnimations need at least as many entries as the zone's reward
				// list.
				if(currentDifficultyIndex >= 0 && currentDifficultyIndex < m_DifficultyDataList.Count)
				{

                    List<int> itemList = m_DifficultyDataList[currentDifficultyIndex].rewardList;
					AudioManager.Instance.StopSoundByName(ITEM_CHANGED_SOUND_EFFECT);

					for(int index = 0; index < itemList.Count; index++)
					{
                        UnitContent content = ContentManager.Instance.GetUnitContent(itemList[index]);
                        
                        if (content != null)
						{                            
                            string type = UnitInfo.GetUnitType(content.unitTypeID);
                            UnitInfo info=null;
                            UICardItem unit = new UICardItem();

                            // The unit type string picks the card type; any other type leaves info
                            // null, so the slot is hidden below.
                            if (type == "Hero / Enemy")
							{
                                unit.HeroInfo = new HeroInfo();
                                unit.Type = UICardItem.CardItemType.Hero;
                                info = unit.HeroInfo;

							}
                            else if (type == "Item")
							{
                                unit.MatInfo = new MaterialInfo();
                                unit.Type = UICardItem.CardItemType.Material;
                                info = unit.MatInfo;
							}
                            else if (type == "Equipment")
							{
                                unit.EquipInfo = new EquipmentInfo();
                                unit.Type = UICardItem.CardItemType.Equipment;
                                info = unit.EquipInfo;

							}

                            if (info != null && unit != null)
                            {
                                info.ItemID = (uint)itemList[index];
                                DropItems[index].Data = unit;
                                DropItems[index].gameObject.SetActive(true);
                                DropAnimations[index].SetActive(true);

                                // play animation
                                Animator ani = DropAnimations[index].GetComponent<Animator>();
                                if (null != ani)
                                {
                                    ani.Play("LightRank", -1, 0);
                                }

                                // The item sound starts only while at most three copies are
                                // playing.
                                if (3 >= AudioManager.Instance.GetNumberOfPlayingSfxAudioSourcesFromPoolByName(DynamicLevelPage.ITEM_CHANGED_SOUND_EFFECT))
                                {
                                    AudioManager.Instance.PlaySound(ITEM_CHANGED_SOUND_EFFECT, 1f, true);
                                }

                                DropItems[index].LVBackround.gameObject.SetActive(false);

                                // Skips the hiding steps for a filled slot; missing content or an
                                // unknown type falls through and hides the slot.
                                continue;
                            }

						}
						DropItems[index].gameObject.SetActive(false);
						DropAnimations[index].SetActive(false);					
					}
				}

				// Later calls skip the drop rebuild until the whole-number difficulty changes.
				m_LastDifficultyIndex = currentDifficultyIndex;
			}
		}
		bool CanEnterDifficultyLevel(int stamina, int gold)
		{
			// Both stamina and gold must cover the cost.
			return (PlayerSystem.Instance.Stamina >= stamina && BagSystem.Instance.Gold >=gold); 
		}
		
		void OnGo()
		{
			LevelSystem.Instance.StartDifficulty = m_CurrentDifficulty;
			LevelSystem.Instance.Difficulty = m_CurrentDifficulty;
			if(null != CostGoldAmount)
			{
				// The principal is parsed back from the displayed gold text, which UpdateUI writes
				// as a plain integer.
				LevelSystem.Instance.Principal = System.Convert.ToInt32(CostGoldAmount.text);
			}
			
			// Strips the prefix from PageID, e.g. "friend_id_42" gives "42", and passes the result
			// to the battle page.
			string friendID = PageID.Replace("friend_id_", string.Empty);
			PushPage("GoBattlePage", friendID);

			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric);
		}
		
		void SetRecommendBarPosition()
		{
			if(RecommendBarObject != null && DifficultySlider != null && m_DifficultyDataList != null && m_DifficultyDataList.Count > 1)
			{
				float recommendDifficultyIndex = GetRecommendDifficultyIndex();
				var sliderTransform = DifficultySlider.gameObject.GetComponent<RectTransform>();
				if(sliderTransform != null)
				{
					// Maps index 0 to -width/2 and the last index to +width/2. For example, width
					// 400 with five difficulties and index 1.5 gives 400 * 1.5 / 4 - 200 = -50.
					float X = sliderTransform.rect.width * recommendDifficultyIndex / (m_DifficultyDataList.Count - 1) - 0.5f * sliderTransform.rect.width;
					Vector3 oldPosition = RecommendBarObject.transform.localPosition;
					RecommendBarObject.transform.localPosition = new Vector3(X, oldPosition.y, oldPosition.z);	
				}
			}
		}
		
		/// <summary>
		/// Sums the team's TotalHP, the helper leader's HP and the larger of MaxPowerOfMember and
		/// the leader's AllyPower, then takes the first difficulty whose recommendedValue is at
		/// least that sum. Past index 0 it interpolates against the previous value: under 25% gives
		/// the previous index, under 75% the half step, otherwise this index. With values 100, 200
		/// and 300 and a sum of 230, (230 - 200) / 100 = 0.3, which gives 1.5.
		/// </summary>
		float GetRecommendDifficultyIndex()
		{
			string friendID = PageID.Replace("friend_id_", string.Empty);
			FriendInfo friendInfo = FriendSystem.Instance.GetHelper(friendID);
			TeamInfo teamInfo = TeamSystem.Instance.GetActiveTeam();
			if(null != teamInfo && null != m_DifficultyDataList && null != friendInfo && null != friendInfo.LeaderHeroInfo)
			{	
				float maxAllyPower = Mathf.Max(teamInfo.MaxPowerOfMember, friendInfo.LeaderHeroInfo.AllyPower);
				float userRecommendValue = teamInfo.TotalHP + friendInfo.LeaderHeroInfo.HP + maxAllyPower;
				for(int index = 0 ; index < m_DifficultyDataList.Count ; index++)
				{
					if(null != m_DifficultyDataList[index] && m_DifficultyDataList[index].recommendedValue >= userRecommendValue)
					{			
						if(index <= 0)
						{
							return 0;
						} 
						else
						{
							float recommend_1 = m_DifficultyDataList[index - 1].recommendedValue;
							float recommend_2 = m_DifficultyDataList[index     ].recommendedValue;
							float percentage = (userRecommendValue - recommend_1) / (recommend_2 - recommend_1);
							if(percentage < 0.25f)
							{
								return index - 1;
							}
							else if( percentage >= 0.25f && percentage < 0.75f)
							{
								return index - 0.5f;
							}	
							else
							{
								return index;
							}
						}
					}
				}
			}
			// Without team, helper or leader data, or when no difficulty reaches the sum, the last
			// index is recommended.
			return m_DifficultyDataList.Count - 1;
		}


        protected void SetGoButtonUI()
        {
            if (GoButton != null)
            {
                // Disabling the Button component stops clicks above the difficulty limit; the
                // sprite and text color below mirror that state.
                GoButton.enabled = (m_CurrentDifficulty <= LIMITED_DIFFICULITY);
            }

            if (GoButtonImage != null)
            {
                GoButtonImage.sprite = SpriteManager.Instance.GetSprite(m_CurrentDifficulty <= LIMITED_DIFFICULITY? ENABLED_BUTTON_IMAGE : DISABLED_BUTTON_IMAGE);
            }

            if (GoButtonText != null)
            {
                GoButtonText.color = m_CurrentDifficulty <= LIMITED_DIFFICULITY? GREEN_TEXT:GREY_TEXT;
            }
        }
	}
}
