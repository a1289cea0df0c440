/*
 * Settings page with music and sound toggle buttons. On init it reads the audio manager's current
 * volumes to decide whether each channel counts as on, then draws both buttons. Each click flips
 * the local flag, passes it to the audio manager and redraws that button's sprite and localized
 * label. Init and reactivation both reset the shared outer menu, showing the back button and the
 * settings title.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public class SettingPage : UIPage 
	{
		public ImageSpriteLoader MusicSpriteLoader;
		public UnityEngine.UI.Text MusicButtonText;
		
		public ImageSpriteLoader SoundSpriteLoader;
		public UnityEngine.UI.Text SoundButtonText;
		
		/// <summary>
		/// These defaults are overwritten in InitPageContent. A channel counts as on only when its
		/// volume is strictly above zero, so a volume of 0 starts as off.
		/// </summary>
		private bool m_MusicOn = true;
		private bool m_SoundOn = true;
		
		public override void InitPageContent(System.Collections.ArrayList pageContent) 
		{
			base.InitPageContent (pageContent);
			
			SetOuterButtons();
			
			m_MusicOn = AudioManager.Instance.MusicVolume > 0f;
			m_SoundOn = AudioManager.Instance.SfxVolume > 0f;
			
			UpdateMusicButton();
			UpdateSoundButton();
		}
		
		public override void ReActivePage()
		{
			base.ReActivePage ();
			
			SetOuterButtons();
		}
		
		public void OnMusicButtonClick()
		{
			// The toggle flips the page's own flag rather than rereading the volume, so each click
			// alternates on and off from the state read at init.
			m_MusicOn = !m_MusicOn;
			AudioManager.Instance.SetMusicActive(m_MusicOn);
			UpdateMusicButton();
		}
		
		public void OnSoundButtonClick()
		{
			m_SoundOn = !m_SoundOn;
			AudioManager.Instance.SetSfxActive(m_SoundOn);
			UpdateSoundButton();
		}
		
		private void UpdateMusicButton()
		{
			if (MusicSpriteLoader != null)
			{
				if (m_MusicOn)
				{
					MusicSpriteLoader.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;
				}
				else
				{
					MusicSpriteLoader.SpriteName = SpriteManager.Instance.BUTTON_OFF;
				}
				
				// Assigning SpriteName does not change the image; LoadImage applies it, so it must
				// come after the assignment.
				MusicSpriteLoader.LoadImage();
			}
			
			if (MusicButtonText != null)
			{
				if (m_MusicOn)
				{
					MusicButtonText.text = SSLocalization.Instance.GetString("id_settingpage_musicon_text");
				}
				else
				{
					MusicButtonText.text = SSLocalization.Instance.GetString("id_settingpage_musicoff_text");
				}
			}
		}
		
		private void UpdateSoundButton()
		{
			if (SoundSpriteLoader != null)
			{
				if (m_SoundOn)
				{
					SoundSpriteLoader.SpriteName = SpriteManager.Instance.BUTTON_ON_GREEN;

				}
				else
				{
					SoundSpriteLoader.SpriteName = SpriteManager.Instance.BUTTON_OFF;
				}
				// Same pattern as the music button: the sprite name is set first, then loaded.
				SoundSpriteLoader.LoadImage();
			}
			
			if (SoundButtonText != null)
			{
				if (m_SoundOn)
				{
					SoundButtonText.text = SSLocalization.Instance.GetString("id_settingpage_sfxon_text");
				}
				else
				{
					SoundButtonText.text = SSLocalization.Instance.GetString("id_settingpage_sfxoff_text");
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
			var pageSystem = PageSystem as ContentPageSystem;
			
			if (pageSystem != null)
			{
				pageSystem.ResetMainMenuButtons();
				
				pageSystem.BackButton.SetActive(true);
				// This page also forces the title object visible before setting its localized
				// text.
				pageSystem.Title.SetActive(true);
				pageSystem.SetTitleLocalizationID("id_title_settingspage");
			}
		}

	}
}
