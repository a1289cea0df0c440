/*
 * Entry-scene bootstrap: loads the core and store textures and starts analytics before sprites
 * initialize, then in Start sets up server time before the shared managers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MainEntry : MonoBehaviour
	{
		void Awake()
		{
			// Load textures.
			SpriteManager.Instance.LoadTextures(
				new List<string>
				{
				"Core",
				"Store"
				});
			
			AnalyticsManager.Instance.Initialize();

			SpriteManager.Instance.Initialize();
		}

		void Start()
		{
			ServerTimeSystem.Initialize();
			ManagerList.Instance.Initialize();
			
		}
	}
}
