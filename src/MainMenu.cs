/*
 * Main-menu bootstrap: loads the menu texture groups before sprite setup, then starts the shared
 * managers, runs the menu's scene-entry hook and plays the menu music track.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MainMenu : MonoBehaviour
	{
		void Awake()
		{
			// Load textures.
			SpriteManager.Instance.LoadTextures(
				new List<string>
				{
				"Core",
				"UI01",
				"UI02",
				"UI03",
				"Store"
				});

			SpriteManager.Instance.Initialize();
		}

		void Start()
		{
			ManagerList.Instance.Initialize();
			SceneRelayStation.Instance.MainMenuObject.OnEnterScene();

			AudioManager.Instance.PlayMusic("bgm/soundbgm_0001");
		}
	}
}
