using System;
using System.IO;
using System.Linq;
using GalriVo.Inverse;
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The patch and the load, localization and fonts, sprites and audio.</summary>
    public class ContentTests : ServerTest
    {
        /// <summary>The entry scene's login manager, with its flow FSM, runs its "Patch" state.</summary>
        private LoginManager StartAndPatch(string serverHost = null)
        {
            ContentManager.SERVER_HOST = serverHost ?? Server.Address;
            ContentManager.PATCH_VERSION = "1";
            new GameObject("Content").AddComponent<ContentPageSystem>();
            var go = new GameObject("LoginManager");
            // The object is made inactive while its components are added. In Unity, Awake and
            // OnEnable of a component added to an inactive object wait until it is activated, so
            // FlowControlFSM is set before the LoginManager starts.
            go.SetActive(false);
            LoginManager login = go.AddComponent<LoginManager>();
            login.FlowControlFSM = go.AddComponent<PlayMakerFSM>();
            go.SetActive(true);
            // Patch only starts the flow; callers must pump frames for the download to progress.
            login.Patch();
            return login;
        }

        private void StartAndPatchToTheEnd()
        {
            LoginManager login = StartAndPatch();
            // Fails unless both Done events arrive while ContentHost pumps frames.
            Assert.True(ContentHost.RunUntil(() => IsPatched(login)));
        }

        /// <summary>"Done" from the localization preload and then from the patch page.</summary>
        private static bool IsPatched(LoginManager login)
        {
            // The count must be exactly two, so a third Done would also make this false.
            return login.FlowControlFSM.Fsm.ReceivedEvents.Count(e => e == "Done") == 2;
        }

        private static void AssertEveryFileSaved()
        {
            foreach (PatchContent content in StandInServer.Content.PatchContents)
                foreach (PatchContent.PatchContentResource file in content.resources)
                    Assert.Equal(file.md5, ContentHelper.GetMD5(ContentHelper.GetDocumentPath(content.id, content.type, file.resourceName)));
        }

        [Fact]
        public void PatchPageDownloadsEveryFileThenLoadsTheTablesTheGettersAnswerFrom()
        {
            LoginManager login = StartAndPatch();
            PatchPage page = null;
            // The page is captured inside the predicate, and the reference is kept while the patch
            // runs on.
            Assert.True(ContentHost.RunUntil(() => (page = UIPageManager.Instance.GetPage<PatchPage>()) != null));
            Assert.True(ContentHost.RunUntil(() => IsPatched(login)));

            AssertEveryFileSaved();
            int files = StandInServer.Content.PatchContents.Sum(c => c.resources.Count);
            // Each resource is fetched exactly once: the number of files served equals the total
            // number of resources across all patch contents.
            Assert.Equal(files, Server.ServedFiles.Count);
            Assert.Equal(1f, page.LoadingBar.FillRight.fillAmount);
            // Unity's == reports a destroyed object as null, so this waits until the patch page
            // has been destroyed.
            Assert.True(ContentHost.RunUntil(() => page == null));

            ContentManager cm = ContentManager.Instance;
            // The getters below answer from the tables that the patch just downloaded and loaded.
            Assert.Equal(new[] { "Hero / Enemy", "Item", "Equipment" }, cm.GetConfigContent().unitTypeList.Select(t => t.name));
            Assert.Equal(22, cm.GetPlayerProperty(2).stamina);
            Assert.Equal("Bram", cm.GetUnitContent(8).baseContent.name);
            Assert.Equal(new[] { 3, 2 }, cm.GetUnitContent(8).skillMatchData[0].gems);
            Assert.Equal(new[] { 48, 49 }, cm.GetLevelContent(1).enemyList.Select(e => e.linkUnitID));
            Assert.Equal("Hero Summon", cm.GetStoreContent().gachaList[0].name);
            Assert.Equal(new[] { "3.0" }, cm.GetCustomSkillContent(1101).skillPropertyData[0].propertyData[0].arguments);
            Assert.NotNull(cm.GetCustomSkillContent(1202));
            Assert.Equal("Effect_PowerUp", cm.GetSkillEffect(1003, 3).MatchSkill.BuffEffectName);
            Assert.Equal("1##21##icon.assetbundle", cm.GetUnitIconName(1));
            // The starting language is zh-tw, the language the localization test restores when it
            // ends.
            Assert.Equal("確定", SSLocalization.Instance.GetString("id_ok"));
        }

        [Fact]
        public void AFileWhoseMd5DoesNotMatchIsNotKeptAndTheErrorBoxOKFetchesItAgain()
        {
            new GameObject("MessageBox").AddComponent<UIPageSystem>();
            new GameObject("MessageBoxCanvas");
            string key = ContentHelper.GetResourceKey(1, 21, "df.pb");
            byte[] good = StandInServer.Content.Files[key];
            byte[] bad = (byte[])good.Clone();
            // Flipping the last byte makes the served file's MD5 differ from the listed one.
            bad[bad.Length - 1] ^= 0xFF;
            string file = new Uri(ContentHelper.GetDocumentPath(1, 21, "df.pb")).LocalPath;
            StandInServer.Content.Files[key] = bad;
            LoginManager login;
            MessageBoxComponent box = null;
            try
            {
                login = StartAndPatch();
                Assert.True(ContentHost.RunUntil(() => (box = UnityEngine.Object.FindObjectOfType<MessageBoxComponent>()) != null));
                // The file was requested once and, because its hash failed, nothing was written at
                // its path.
                Assert.Single(Server.ServedFiles, f => f == key);
                Assert.False(File.Exists(file));
            }
            finally
            {
                StandInServer.Content.Files[key] = good;
            }
            // OK on the error box starts the patch again. The server now serves the good bytes, so
            // both Done events arrive and unit 1's table loads.
            box.OnOKEvent();
            Assert.True(ContentHost.RunUntil(() => IsPatched(login)));
            AssertEveryFileSaved();
            Assert.Equal("Ardin", ContentManager.Instance.GetUnitContent(1).baseContent.name);
        }

        [Fact]
        public void AFailedPatchShowsTheErrorBoxWhoseOKPatchesAgain()
        {
            new GameObject("MessageBox").AddComponent<UIPageSystem>();
            new GameObject("MessageBoxCanvas");
            LoginManager login = StartAndPatch("http://127.0.0.1:" + FreePort() + "/");
            MessageBoxComponent box = null;
            Assert.True(ContentHost.RunUntil(() => (box = UnityEngine.Object.FindObjectOfType<MessageBoxComponent>()) != null));
            // Only one event has reached the FSM, so the patch page's Done has not come.
            Assert.Equal(1, login.FlowControlFSM.Fsm.ReceivedEvents.Count);

            ContentManager.SERVER_HOST = Server.Address;
            box.OnOKEvent();
            Assert.True(ContentHost.RunUntil(() => IsPatched(login)));
            AssertEveryFileSaved();
        }

        [Fact]
        public void ASecondStartDownloadsOnlyTheFilesThatNoLongerMatch()
        {
            StartAndPatchToTheEnd();
            int served = Server.ServedFiles.Count;
            // Overwriting one saved file makes its MD5 differ from the listed one.
            File.WriteAllText(new Uri(ContentHelper.GetDocumentPath(48, 21, "df.pb")).LocalPath, "damaged");

            // Host.Reset gives a fresh start while the saved files stay on disk, as the next
            // assert shows.
            Host.Reset();
            StartAndPatchToTheEnd();
            // Only the damaged file is fetched again: the files served after the first run's count
            // are exactly its key.
            Assert.Equal(new[] { ContentHelper.GetResourceKey(48, 21, "df.pb") }, Server.ServedFiles.Skip(served));
            AssertEveryFileSaved();
            Assert.Equal("Goblin", ContentManager.Instance.GetUnitContent(48).baseContent.name);

            Host.Reset();
            StartAndPatchToTheEnd();
            // A third start with every file intact fetches nothing, so the total stays one above
            // the first run's count.
            Assert.Equal(served + 1, Server.ServedFiles.Count);
        }

        [Fact]
        public void LocalizationGivesEachIdInTheCurrentLanguageAndFontAndFallsBack()
        {
            // Loads the content from the server so that the tables and localization are ready
            // without the login flow.
            ContentHost.Load(Server);
            SSLocalization localization = SSLocalization.Instance;
            var title = new GameObject("Title").AddComponent<LocalizationComponent>();
            try
            {
                title.TextKey = "id_title_shoppage";
                title.FontKey = "font_title";
                // With the starting language, both the text and the font come from the zh-tw
                // entries.
                Assert.Equal("商店", title.Text.text);
                Assert.Equal("Title_TW", title.FontName);
                Assert.Equal("亞丁", ContentLocaleTable.GetUnitName(1));

                // A language change takes a Load, and the component shows the new text only after
                // ForceUpdate.
                localization.CurrentLangage = "en-us";
                Assert.True(localization.Load());
                title.ForceUpdate();
                Assert.Equal("Shop", title.Text.text);
                Assert.Equal("Title_EN", title.FontName);
                // The FSM action writes the current language's string into its FsmString.
                var action = new GetLocalizationString { ID = "id_ok", StoreResult = new FsmString() };
                action.OnEnter();
                Assert.Equal("OK", action.StoreResult.Value);

                // An id with no entry comes back as the id behind a fixed marker instead of
                // failing.
                Assert.Equal("Fix me: id_nowhere", localization.GetString("id_nowhere"));
                // When BuildString is set, it wraps each string that is looked up; setting it back
                // to null returns plain strings.
                localization.BuildString = text => "[" + text + "]";
                Assert.Equal("[OK]", localization.GetString("id_ok"));
                localization.BuildString = null;
                // Unit names are read in the current language, now English.
                Assert.Equal("Goblin", ContentLocaleTable.GetUnitName(48));
                title.FontKey = "font_nowhere";
                // A font key that is not found falls back to Arial.ttf.
                Assert.Equal("Arial.ttf", title.FontName);

                // A restart reads back the language the player picked.
                var restarted = (SSLocalization)Activator.CreateInstance(typeof(SSLocalization), true);
                restarted.LoadFromPlayerPreference();
                Assert.Equal("en-us", restarted.GetLocale());
            }
            finally
            {
                // The finally switches back to zh-tw and reloads, so the shared instance and the
                // saved language return to the starting language.
                localization.CurrentLangage = "zh-tw";
                localization.Load();
            }
        }

        [Fact]
        public void SpriteManagerGivesTheSheetsSpritesByNameAndContentImagesLoad()
        {
            new GameObject("Main").AddComponent<MainEntry>();
            SpriteManager sprites = SpriteManager.Instance;
            Assert.Equal("UI_Frame12_Rank02", sprites.GetSprite(sprites.RANK_TWO).name);
            // A sprite name that is not on the sheets gives null.
            Assert.Null(sprites.GetSprite("UI_Nowhere"));

            ImageSpriteLoader loader = ImageSpriteLoader.CreateImageSpriteLader(sprites.STORE_GACHA_HERO_SOUL);
            Assert.Equal(sprites.STORE_GACHA_HERO_SOUL, loader.Image.sprite.name);
            // SetRankImage takes a rank plus RANK_IMAGE_OFFSET: 1 plus the offset shows the B
            // equipment frame, and 0 hides the loader's object.
            sprites.SetRankImage(loader, 1 + sprites.RANK_IMAGE_OFFSET);
            Assert.Equal(sprites.RANK_EQUIPMENT_B, loader.Image.sprite.name);
            sprites.SetRankImage(loader, 0);
            Assert.False(loader.gameObject.activeSelf);

            ContentHost.Load(Server);
            var icon = new GameObject("Icon").AddComponent<Image>();
            // The content image loads over several frames. The Image stays disabled until the
            // sprite arrives and is then enabled with it.
            ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(20), icon);
            Assert.False(icon.enabled);
            Assert.True(ContentHost.RunUntil(() => icon.enabled));
            Assert.Equal("image", icon.sprite.name);
        }

        [Fact]
        public void AudioManagerPlaysSwitchesAndStopsMusicAndSounds()
        {
            AudioManager audio = AudioManager.Instance;
            AudioSource music = audio.PlayMusic("bgm/soundbgm_0001");
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("soundbgm_0001", music.clip.name);
            Host.Frames(40);
            // The second track reuses the same music AudioSource, so the reference taken above now
            // holds the new clip.
            audio.PlayMusic("bgm/soundbgm_0002");
            Assert.Equal("soundbgm_0002", music.clip.name);

            // Turning music off sets the volume to 0 and saves it under MusicVolume in
            // PlayerPrefs.
            audio.SetMusicActive(false);
            Assert.Equal(0f, music.volume);
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
            audio.SetMusicActive(true);
            Assert.Equal(1f, music.volume);
            // The settings menu sets its switch again each time it opens.
            audio.SetMusicActive(true);
            Assert.Equal(1f, music.volume);
            Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));

            AudioSource click = audio.PlaySound(AudioManager.EventType.ClickGeneric);
            Assert.Equal("soundui_0001", click.clip.name);
            // ClickGeneric plays soundui_0001, and playing that path again with looping on returns
            // the same AudioSource.
            Assert.Same(click, audio.PlaySound("ui/soundui_0001", 1f, true));
            audio.SetSfxActive(false);
            Assert.Equal(0f, click.volume);
            audio.StopSoundByName("ui/soundui_0001");
            audio.StopMuisc();
            Assert.False(click.isPlaying || music.isPlaying);
            // Sound effects are switched back on before the content sound below is played.
            audio.SetSfxActive(true);

            ContentHost.Load(Server);
            // A sound played by number is loaded from content over several frames, so the test
            // waits until one pooled source named "sound" is playing.
            audio.PlaySound(5);
            Assert.True(ContentHost.RunUntil(() => audio.GetNumberOfPlayingSfxAudioSourcesFromPoolByName("sound") == 1));
        }

        [Fact]
        public void TheAudioActionsPlayAndStopFromAnFsmAndFinish()
        {
            var fsm = new GameObject("Flow").AddComponent<PlayMakerFSM>().Fsm;
            var play = new SeedPlayAudio { Fsm = fsm };
            // Reset clears the action's fields before the test sets them.
            play.Reset();
            play.AudioName = "game/soundgame_0004";
            play.FinishedEvent = new FsmEvent("Played");
            play.OnEnter();
            // The sound starts on enter, but the action stays unfinished while it plays. Each
            // OnUpdate checks again, and the action finishes when the clip ends, sending its
            // FinishedEvent.
            Assert.False(play.Finished);
            Assert.Equal(1, AudioManager.Instance.GetNumberOfPlayingSfxAudioSourcesFromPoolByName("soundgame_0004"));
            Assert.True(Host.RunUntil(() => { play.OnUpdate(); return play.Finished; }));
            Assert.Equal(new[] { "Played" }, fsm.ReceivedEvents);

            var music = new SeedPlayAudio { Fsm = fsm };
            music.Reset();
            music.AudioName = "bgm/soundbgm_0001";
            music.IsMusic = true;
            // With IsMusic set, the action starts the track and finishes at once. Asking the
            // manager for the same track then returns its music source, which is playing.
            music.OnEnter();
            AudioSource musicSource = AudioManager.Instance.PlayMusic("bgm/soundbgm_0001");
            Assert.True(musicSource.isPlaying);
            AudioManager.Instance.PlaySound("ui/soundui_0002");
            var stopSound = new SeedStopSound { Fsm = fsm, SoundName = "ui/soundui_0002" };
            stopSound.OnEnter();
            var stopMusic = new SeedStopMusic { Fsm = fsm };
            stopMusic.OnEnter();
            // The music action and both stop actions finish on enter, with no updates needed.
            Assert.True(music.Finished && stopSound.Finished && stopMusic.Finished);
            Assert.Equal(0, AudioManager.Instance.GetNumberOfPlayingSfxAudioSourcesFromPoolByName("soundui_0002"));
            Assert.False(musicSource.isPlaying);
        }
    }
}
