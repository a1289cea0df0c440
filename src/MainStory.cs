/*
 * Drives the story scene: loads textures, starts the managers and the story system, and forwards
 * player input. A touch advances the story only while the next-step hint is shown, and it hides
 * the hint first so further touches are ignored until the hint is shown again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MainStory : MonoBehaviour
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

			SpriteManager.Instance.Initialize();
		}

		void Start()
		{
			ManagerList.Instance.Initialize();
			StorySystem.Instance.Initialize();
		}
		
		public void OnScreenTouched()
		{
			if (StorySystem.Instance.GetNextHintActiveState())
			{
				StorySystem.Instance.SetNextHintActive(false);
				StorySystem.Instance.NextStep();
			}
		}

		public void SkipStory()
		{
			// Skipping also reports an analytics event after the scene change is requested.
			StorySystem.Instance.LoadNextScene();
			AnalyticsManager.SendSkipStoryEvent();
		}
	}
}
