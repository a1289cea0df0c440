/*
 * Page for choosing which ability of a helper friend's leader hero to use. On init the first
 * page-content entry is looked up as a helper ID and assigned to the teams. Left and right step
 * AbilityIndex through that hero's ability list. SetAbility stores the chosen index, caches it and
 * replaces this page with the battle page, while the back button removes the helper from the teams
 * before popping.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public class SelectHelperSkillPage : UIPage 
	{
		public HeroInfoUI HeroInfoUI;
		public AbilityInfoUI AbilityInfoUI;
		
		public UnityEngine.UI.Button BtnSetSkill;
		
		public int AbilityIndex;
		
		private HeroInfo m_HeroInfo;
		private FriendInfo m_FriendInfo;

		public HeroInfo HeroInfo
		{
			get
			{
				// Null until InitPageContent finds a helper; while null, SelectAbility only plays
				// the click sound.
				return m_FriendInfo != null ? m_FriendInfo.LeaderHeroInfo : null;
			}
		}
		
		
		public override void InitPageContent(System.Collections.ArrayList pageContent) 
		{
			base.InitPageContent (pageContent);
			
			if (pageContent != null && pageContent.Count > 0)
			{
				m_FriendInfo = FriendSystem.Instance.GetHelper(pageContent[0] as string);
				TeamSystem.Instance.AssignHelperToTeams(m_FriendInfo);
			}
			
			UpdateHeroInfoData();
			
			SetOuterButtons();
			
			if (HeroInfoUI != null && HeroInfoUI.NextExp != null)
			{
				HeroInfoUI.NextExp.enabled = false;
			}
		}
		
		public void UpdateHeroInfoData()
		{
			if (HeroInfoUI != null && HeroInfo != null)
			{
				HeroInfoUI.HeroData = HeroInfo;
			}
			
			SelectAbility(AbilityIndex);
		}
		
		public void SelectAbility(int index)
		{
			if (AbilityInfoUI != null && 
				HeroInfo != null && 
				HeroInfo.AbilityList.Count > 0)
			{
				// Clamping keeps stepping in range: with 4 abilities, -1 becomes 0 and 5 becomes
				// 3, so pressing left or right at an end reselects the same ability.
				index = Mathf.Clamp(index, 0, HeroInfo.AbilityList.Count - 1);
				
				AbilityIndex = index;
				
				AbilityInfoUI.Info = HeroInfo.AbilityList[index];
				
				if (BtnSetSkill != null)
				{
					// The set button shows only when the index is at most the friend's unlocked
					// skill number; with UnlockSkillNumber 1, indices 0 and 1 qualify.
					BtnSetSkill.gameObject.SetActive(AbilityIndex <= m_FriendInfo.UnlockSkillNumber);
				}
			}
			
			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickGeneric, 1f, true, false);
		}
		
		public void SelectLeftAbility()
		{
			SelectAbility(AbilityIndex - 1);
		}
		public void SelectRightAbility()
		{
			SelectAbility(AbilityIndex + 1);
		}
		
		public void SetAbility()
		{
			if (m_FriendInfo != null)
			{
				TeamSystem.Instance.SetHelperSkill((int)AbilityIndex);
				
				TeamSystem.Instance.CacheFriendSelectSkill();
				
				ReplacePage("GoBattlePage", m_FriendInfo.PlayerID);
			}
		}

		public override void ReActivePage()
		{
			base.ReActivePage ();
			
			SetOuterButtons();
		}
		
		private void OnBackButtonClick()
		{
			// Undoes the team assignment made in InitPageContent before leaving the page.
			TeamSystem.Instance.ClearHelperFromTeams();
			
			PopLastPage();
			
			AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack, 1f, false, false);
		}
		
		private void SetOuterButtons()
		{
			var pageSystem = PageSystem as ContentPageSystem;
			
			if (pageSystem != null)
			{
				pageSystem.ResetMainMenuButtons();
				
				pageSystem.BackButton.SetActive(true);
				pageSystem.SetTitleLocalizationID("id_title_changeabilitypage");
			}
		}
	}
}
