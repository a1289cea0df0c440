/*
 * Bootstraps the gameplay scene. Managers start, four texture groups load before SpriteManager
 * initializes, and the frame rate is capped at 60. Start defers the bulk loading of hero and item
 * content.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/Main")]
	public class Main : MonoBehaviour
	{
		public GameObject LevelSceneFSMObject;

		void Awake()
		{
			ManagerList.Instance.Initialize();

			// Load textures.
			SpriteManager.Instance.LoadTextures(
				new List<string>
				{
				"Core",
				"Store",
				"GamePlay",
				"Effects"
				});

			SpriteManager.Instance.Initialize();

			HeroTeamComponent.Current.Initialized();

			Application.targetFrameRate = 60;
		}

		void Start()
		{
			StartCoroutine(AsyncLoadAllUnitContent());
		}

		IEnumerator AsyncLoadAllUnitContent()
		{
			// Time.time follows the time scale, so the eight seconds before the background content
			// load are scaled game time.
			float stop_time = Time.time + 8.0f;

			while (Time.time < stop_time)
			{
				yield return null;
			}

			ContentManager.Instance.AsyncLoadAllHeroAndItemContents();
		}
	}
}
