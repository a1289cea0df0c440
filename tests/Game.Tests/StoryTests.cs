/*
 * Drives a level's story scene from start to end. Play loads content from the test server and
 * fetches the story bundle's prefab. It fits that prefab with a subtitle asset, a localized
 * subtitle text and an animator. It then starts the level for the begin story, or finishes it for
 * the end story, so the game loads StoryScene, and builds the scene's own objects. The tests then
 * feed touches and the binder's animation and story-finished events through MainStory and check
 * which scene loads next.
 */
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The story scene of a level, from its content, played on touches or skipped.</summary>
    public class StoryTests : ServerTest
    {
        /// <summary>
        /// Created by Play as a plain scene object, so the tests can check that the hint shows
        /// after each animation and hides on the next touch.
        /// </summary>
        private GameObject m_NextHint;

        /// <summary>
        /// The level's story starts: the bundle's prefab as the asset holds it (the binder with its
        /// subtitles, a subtitle text, the animator playing the steps), then the story scene's
        /// objects once the scene is loaded. Returns the instantiated story.
        /// </summary>
        private StoryBinderComponent Play(string levelID, string story)
        {
            ContentHost.Load(Server);
            GameObject prefab = null;
            // The load is asynchronous: prefab stays null until the callback runs, so the next
            // line pumps the content host until it arrives.
            ContentResLoadManager.Instance.Load(ContentHelper.GetResourceKey(3, 24, story + ".assetbundle"), r => prefab = r.GetGameObject());
            Assert.True(ContentHost.RunUntil(() => prefab != null));
            // The subtitle table maps id_story_1 to one text per language; the test later expects
            // the zh-tw entry on screen.
            prefab.AddComponent<StoryBinderComponent>().SubtitlesAsset = new TextAsset("{\"id_story_1\": {\"en-us\": \"Dawn\", \"zh-tw\": \"黎明\"}}");
            var subtitle = new GameObject("Subtitle", true);
            subtitle.transform.SetParent(prefab.transform);
            subtitle.AddComponent<Text>();
            subtitle.AddComponent<SimpleLocalizationComponent>().TextKey = "id_story_1";
            // The animator is what the binder drives; the touch test reads its StoryIndex
            // parameter to follow the steps.
            subtitle.AddComponent<Animator>();

            LevelSystem.Instance.LevelID = levelID;
            // Only the begin story comes from starting the level; any other story name is reached
            // by finishing the level through a LevelControlComponent.
            if (story == "story_begin") LevelSystem.Instance.Play();
            else new GameObject("LevelSceneFSM").AddComponent<LevelControlComponent>().FinishLevel();
            Host.Frame();
            Assert.Equal("StoryScene", Application.loadedLevelName);
            // These stand in for the scene's objects; the binder is looked up under "Story", so
            // MainStory must place the story there during the next two frames.
            new GameObject("Story", typeof(RectTransform));
            m_NextHint = new GameObject("NextHint");
            new GameObject("Main Camera").AddComponent<MainStory>();
            Host.Frames(2);
            return GameObject.Find("Story").GetComponentInChildren<StoryBinderComponent>();
        }

        [Fact]
        public void TouchesPlayTheBeginStoryStepByStepThenTheLevelStarts()
        {
            StoryBinderComponent story = Play("1-1-1-3", "story_begin");
            var main = Object.FindObjectOfType<MainStory>();
            Animator animator = story.GetComponentInChildren<Animator>();
            // The subtitle shows the zh-tw text, so the localization these tests run with is
            // zh-tw.
            Assert.Equal("黎明", story.GetComponentInChildren<Text>().text);
            main.OnScreenTouched();
            // The first touch starts the first step at StoryIndex 0 rather than advancing.
            Assert.Equal(0, animator.GetInteger("StoryIndex"));

            for (int step = 1; step <= 2; step++)
            {
                // Each finished animation shows the hint, and only then does a touch hide it and
                // raise StoryIndex by one, giving 1 and then 2.
                story.OnAnimationFinished();
                Assert.True(m_NextHint.activeSelf);
                main.OnScreenTouched();
                Assert.False(m_NextHint.activeSelf);
                Assert.Equal(step, animator.GetInteger("StoryIndex"));
            }
            story.OnStoryFinished();
            // Once the story is finished the binder drops its handler, and the next touch leaves
            // for GamePlay instead of another step.
            Assert.Null(story.OnAnimationFinishedHandler);
            main.OnScreenTouched();
            Host.Frame();
            Assert.Equal("GamePlay", Application.loadedLevelName);
        }

        [Fact]
        public void SkippingTheEndStoryLeavesForTheMainMenu()
        {
            Play("1-1-1-3", "story_end");
            Object.FindObjectOfType<MainStory>().SkipStory();
            Host.Frame();
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }
    }
}
