using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HeroInfoUI : MonoBehaviour
	{
		public Image Icon;
		public Image RankImage;
		public Image ClassImage;
		public Image LockImage;
		public Text Name;
		public HorizontalLayoutGroup StarGroup;

		public Text Level;
		public Text Cost;
		public Text HP;
		public Text ATK;

		public Image ExpFill;
		public Text NextExp;

		public GameObject LockButton;
		public GameObject LockedButtonImage;
		public GameObject UnlockedButtonImage;

		public Image EquipmentImage;
		public GameObject EquipmentRankFrame;
		public Text EquipmentName;
		public Text EquipButtonText;
		public GameObject EquipmentButtonObject;
		public Button EquipmentIconButton;
		public GameObject EquipmentInfoIcon;

		/// <summary>
		/// Lock character or not
		/// </summary>
		public bool TempLock;

		/// <summary>
		/// The hero data.
		/// </summary>
		private HeroInfo m_HeroData;

		public Action CustomUpdateUICallback;

		/// <summary>
		/// Gets or sets the hero data.
		/// </summary>
		/// <value>The hero data.</value>
		public HeroInfo HeroData
		{
			get
			{
				return m_HeroData;
			}

			set
			{
				m_HeroData = value;

				// Assigning the hero refreshes every field at once, so callers need no separate
				// UpdateUI call.
				UpdateUI();
			}
		}

		/// <summary>
		/// Is lock changed or not
		/// </summary>
		/// <value><c>true</c> if is lock changed; otherwise, <c>false</c>.</value>
		public bool IsLockChanged
		{
			get
			{
				// Compares the value the page opened with against the hero's current flag; with no
				// hero there is never a change to send.
				return m_HeroData != null ? (TempLock != m_HeroData.IsLock) : false;
			}
		}

		/// <summary>
		/// Updates the UI.
		/// </summary>
		public void UpdateUI()
		{
			if(m_HeroData != null)
			{
				UIImageFormat.UIImageGrounp imageGroup = new UIImageFormat.UIImageGrounp ();

				imageGroup.Icon = this.Icon;
				imageGroup.Rank = this.RankImage;
				imageGroup.Class = this.ClassImage;
				imageGroup.Stars = this.StarGroup;

				UIImageFormat.UpdateImagesWithHeroInfo(m_HeroData, imageGroup);

				SetName(m_HeroData.Name);

				SetLevel(m_HeroData.Level.ToString(), m_HeroData.MaxLevel.ToString());

				SetCost(m_HeroData.Cost.ToString());

				SetHP(m_HeroData.HP.ToString());

				SetATK(m_HeroData.AllyPower.ToString());

				SetExp(m_HeroData.NextLevelExperience, m_HeroData.NeedExperience);

				SetEquipment();
			}

			// Runs even when no hero is set, so extra refresh logic still fires on an empty view.
			if(null != CustomUpdateUICallback)
			{
				CustomUpdateUICallback();
			}
		}

		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void SetName(string name)
		{
			this.Name.text = name;
		}

		/// <summary>
		/// Sets the level.
		/// </summary>
		/// <param name="lv">Lv.</param>
		/// <param name="maxlv">Maxlv.</param>
		public void SetLevel(string lv, string maxlv)
		{
			this.Level.text = string.Format("{0}/{1}", lv, maxlv);
		}

		/// <summary>
		/// Sets the cost.
		/// </summary>
		/// <param name="cost">Cost.</param>
		public void SetCost(string cost)
		{
			this.Cost.text = cost;
		}

		/// <summary>
		/// Sets the H.
		/// </summary>
		/// <param name="hp">Hp.</param>
		public void SetHP(string hp)
		{
			this.HP.text = hp;
		}

		/// <summary>
		/// Sets the A.
		/// </summary>
		/// <param name="atk">Atk.</param>
		public void SetATK(string atk)
		{
			this.ATK.text = atk;
		}

		/// <summary>
		/// Sets the exp.
		/// </summary>
		/// <param name="nextExp">Next exp.</param>
		/// <param name="needExp">Need exp.</param>
		public void SetExp (uint nextExp, uint needExp)
		{
			// Zero needed experience shows an empty bar and avoids dividing by zero.
			if(needExp > 0)
			{
				// The bar fills as remaining experience shrinks, e.g. nextExp 30 of needExp 120
				// gives 1 - 0.25 = 0.75.
				ExpFill.fillAmount = 1.0f - (float)nextExp / (float)needExp;
			}
			else
			{
				ExpFill.fillAmount = 0.0f;
			}

			string nextExpText =  SSLocalization.Instance.GetString("id_shared_nextlevel_0");
			nextExpText = string.Format(nextExpText, nextExp.ToString());

			///if the unit is at its max level, the Next Experience text should explain that and differentiates from other higher levels.
			if(this.m_HeroData.Level == this.m_HeroData.MaxLevel)
			{
				// At the level cap with an ability still left to unlock, the text points to the
				// cap; once the last ability is unlocked it reads as max level.
				if(this.m_HeroData.UnlockAbilityIndex < this.m_HeroData.AbilityList.Count - 1)
				{
					nextExpText = SSLocalization.Instance.GetString("id_heroui_level_reach_level_cap");
				}
				else
				{
					nextExpText = SSLocalization.Instance.GetString("id_heroui_level_max_level");
				}
			}

			this.NextExp.text = nextExpText;
		}

		/// <summary>
		/// Switchs the lock status.
		/// </summary>
		public void SwitchLockStatus()
		{
			if(m_HeroData != null)
			{
				// Flips the hero's own lock flag right away, so TempLock keeps the opening value
				// and IsLockChanged turns true.
				m_HeroData.SetStatus(UnitInfo.Status.IsLocked, !m_HeroData.IsLock);

				UpdateUI();

				AudioManager.Instance.PlaySound( (m_HeroData.IsLock ? AudioManager.EventType.MessageChooseYes : AudioManager.EventType.ClickLock), 1f, false, false);
			}
		}

		/// <summary>
		/// sets equipment.
		/// </summary>
		public void SetEquipment()
		{
			EquipmentInfo equipmentInfo = null;
			if(this.m_HeroData != null)
			{
				equipmentInfo = this.m_HeroData.EquipmentInfoObject;
			}

			if(this.EquipmentName != null)
			{
				this.EquipmentName.text = ((equipmentInfo == null)?  SSLocalization.Instance.GetString("id_equipment_none") : ContentLocaleTable.GetUnitName((int)equipmentInfo.ItemID));
			}

			if(this.EquipButtonText != null)
			{
				this.EquipButtonText.text = (equipmentInfo == null ? SSLocalization.Instance.GetString("id_equipment_equip") :
					 SSLocalization.Instance.GetString("id_equipment_replace"));
			}

			if(this.EquipmentImage != null)
			{
				Color color = this.EquipmentImage.color;
				if(equipmentInfo != null)
				{
					color = UnityEngine.Color.white;
					ContentResLoadManager.Instance.LoadImage(equipmentInfo.Image, this.EquipmentImage, null);
				}
				else
				{
					// With no equipment the image keeps its color but goes fully transparent
					// instead of being hidden.
					color.a = 0.0f;
				}

				this.EquipmentImage.color = color;

			}

			if(null != this.EquipmentRankFrame)
			{
				this.EquipmentRankFrame.SetActive((null == equipmentInfo)? false : true);

				if(equipmentInfo != null)
				{
					// Equipment rarity is offset by the manager's equipment rank offset to pick the frame sprite.
					SpriteManager.Instance.SetRankImage(this.EquipmentRankFrame.GetComponentInChildren<ImageSpriteLoader>(), equipmentInfo.Rarity + SpriteManager.Instance.RANK_IMAGE_OFFSET);
				}
			}

			if(null != this.EquipmentInfoIcon)
			{
				this.EquipmentInfoIcon.SetActive( (null == equipmentInfo) ? false : true);
			}

			if(this.LockedButtonImage != null)
			{
				// Reads HeroData directly, so it needs a hero set; UpdateUI only calls this when
				// one is.
				LockedButtonImage.SetActive(HeroData.IsLock);
			}

			if(this.UnlockedButtonImage != null)
			{
				UnlockedButtonImage.SetActive(!HeroData.IsLock);
			}
		}
	}
}
