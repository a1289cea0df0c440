/*
 * Shows one hero ability in a panel: its name, level, icon, description, consumed gems and
 * cooldown, plus the gold and soul cost of the next level. Assigning Info stores the ability and
 * calls UpdateUI at once, which redraws every assigned widget from m_Ability and
 * m_NextLevelAbility. The NextLevelAbilityInfo and Level setters only store their values, so set
 * them before Info or call UpdateUI afterwards. Gold and soul balances are read from
 * BagSystem.Instance during each redraw, so the cost colours reflect the balance only as of the
 * last UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class AbilityInfoUI : MonoBehaviour
    {
		public Image Icon;

		public Text AbilityName;

		public Text AbilityInfoText;

		/// <summary>
		/// 升级技能按钮
		/// </summary>
		public GameObject UpgradeSkillButton; 

		public GameObject UpdrageInfoUI;

		public Text Gem1Amount;

		public Text Gem2Amount;

		/// <summary>
		/// Up to three gem slots, which UpdateUI hides first and then enables one by one for each
		/// consumed gem, so slots past the ability's gem count stay hidden.
		/// </summary>
		public Image[] Gems = new Image[3];

		public Animator CoolDownAnimator;

		public Image CoolDownBlackFill;

		public Text CoolDown;

		public Text SkillLevel;

		/// <summary>
		/// 下一级技能的信息
		/// </summary>
		public Text NextAbilityInfoText;

		private HeroAbilityInfo m_Ability;

		private HeroAbilityInfo m_NextLevelAbility;

		private bool m_Lock = false;

		/// <summary>
		/// Shown as "LV.{Level}". It starts at 1, and changing it does not redraw the panel.
		/// </summary>
		private int m_Level = 1;

		public HeroAbilityInfo Info
		{
			get
			{
				return m_Ability;
			}
			set
			{
				m_Ability = value;
				// Redraws right away, using whatever next-level info and Level the panel already
				// holds.
				UpdateUI();
			}
		}

		public HeroAbilityInfo NextLevelAbilityInfo
		{
			get
			{
				return m_NextLevelAbility;
			}
			set
			{
				m_NextLevelAbility = value;
				
			}
		}

		public bool IsLock
		{
			get
			{
				return m_Lock;
			}
			set
			{
				m_Lock = value;
			}
		}

		public int Level
		{
			get
			{
				return m_Level;
			}
			set
			{
				m_Level = value;
			}
		}

		private void Start()
		{
			
		}

		public void UpdateUI()
		{
			//隐藏宝石
			for(int i=0; i<Gems.Length; i++)
			{
				if(Gems[i] != null)
				{
					Gems[i].enabled = false;
				}
			}

			if(m_Ability != null)
			{
				AbilityName.text = m_Ability.Name;
				SkillLevel.text = string.Format("LV.{0}",Level);
				AbilityName.color = UIImageFormat.GetColor(180, 255, 130, 255);

				//设置升级
				if(UpgradeSkillButton != null)
				{
					// The upgrade button and its info panel are visible only while a next-level
					// ability is set.
					UpgradeSkillButton.SetActive(m_NextLevelAbility != null);
				}

				//设置升级信息
				if(UpdrageInfoUI != null)
				{
					UpdrageInfoUI.SetActive(m_NextLevelAbility != null);
				}

				//如果有下一级技能
				//现在升级是扣除金币和灵魂
				if(m_NextLevelAbility != null)
				{
					if(Gem1Amount != null)
					{
						Gem1Amount.text = string.Format("-{0}", m_NextLevelAbility.UnlockGold);
						// Turns red when the balance is below the cost, for example 80 gold
						// against an UnlockGold of 100. An equal balance counts as enough.
						if(BagSystem.Instance.Gold<m_NextLevelAbility.UnlockGold)
						{
							Gem1Amount.color = Color.red;
						}
						else
						{
							// Orange, RGB 255, 175, 0, written as 0 to 1 fractions by dividing by
							// 255.
							Gem1Amount.color = new Color(255f/255, 175f/255, 0, 255f/255);
						}
					}

					if(Gem2Amount != null)
					{
						Gem2Amount.text = string.Format("-{0}", m_NextLevelAbility.UnlockSoul);
						if(BagSystem.Instance.Soul<m_NextLevelAbility.UnlockSoul)
						{
							Gem2Amount.color = Color.red;
						}
						else
						{
							Gem2Amount.color = new Color(130f/255, 245f/255, 255f/255, 255f/255);
						}
					}

				}
				//下一级技能信息
				if(NextAbilityInfoText != null)
				{
					if(m_NextLevelAbility != null)
					{
                        string str = m_NextLevelAbility.Description;

						NextAbilityInfoText.text = str;
					}
					else
					{
						NextAbilityInfoText.text = string.Empty;
					}
				}

				if(Info != null && !string.IsNullOrEmpty(Info.IconName))
				{
					// The callback receives the target image, activates it and resets its tint to
					// white.
					ContentResLoadManager.Instance.LoadImage(Info.IconName, Icon, (Image image)=> {
						image.gameObject.SetActive(true);
						image.color = Color.white;
					});
				}

				//设置宝石
				for(int i=0; i<m_Ability.ConsumedGemList.Count; i++)
				{
					// Gems past the length of the Gems array are skipped, so with three slots a
					// fourth gem is not shown.
					if(i<Gems.Length && Gems[i] != null)
					{
						Gems[i].enabled = true;
						UIImageFormat.SetGemImage(m_Ability.ConsumedGemIDList[i], Gems[i], false);
					}
				}
				
				if(AbilityInfoText != null)
				{
					AbilityInfoText.text = m_Ability.Description;
				}

				//CD
				if(CoolDown != null)
				{
					if(CoolDownAnimator != null)
					{
						// A positive CDTime enables the animator and makes the fill and the text
						// opaque. Zero or less disables the animator and sets alpha to 0, so the
						// number is still written but invisible.
						CoolDownAnimator.enabled = m_Ability.CDTime>0;
					}
					if(CoolDownBlackFill != null)
					{
						Color color = CoolDownBlackFill.color;
						color.a = m_Ability.CDTime>0?1:0;
						CoolDownBlackFill.color = color;
					}



					Color color2 = CoolDown.color;
					color2.a = m_Ability.CDTime>0?1:0;
					CoolDown.color = color2;

					CoolDown.text = m_Ability.CDTime.ToString();
				}
				
				
			}
			else
			{
				// With no ability, only the name and description are cleared; the gems stay hidden
				// from the loop above.
				if(AbilityName.text != null)
				{
					AbilityName.text = string.Empty;
				}
				if(AbilityInfoText != null)
				{
					AbilityInfoText.text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Lets a caller override the visibility UpdateUI chose, until the next redraw.
		/// </summary>
		public void EnableUpgradeAbilityButton(bool enable)
		{
			if(UpgradeSkillButton != null)
			{
				UpgradeSkillButton.SetActive(enable);
			}
		}
    }
}
