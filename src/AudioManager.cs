/*
 * Creates one persistent audio object the first time Instance is read. That object holds a looping
 * music source and a fixed pool of effect sources, and plays clips on them by resource path,
 * numeric sound ID or EventType. Clips are looked up in m_AudioMap first; otherwise they are
 * loaded from Resources under PathConfig.AUDIOS_PATH and cached, so each path is loaded once. The
 * music and effect levels multiply each per-call volume at play time and are saved to and restored
 * from PlayerPrefs. Awake must run before any playback, because it builds the cache and the
 * sources that every play and volume call checks for.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace GalriVo.Inverse {
    /// <summary>
    /// Simple audio manager for getting sounds and music.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Pool size: at most eight effects sound at once, and a ninth request takes over the first
        /// pooled source, cutting off what it was playing.
        /// </summary>
        protected const int MAX_SFX_AUDIO_SOURCE = 8;

        /// <summary>
        /// Backing field for Instance; it is set only when that getter creates the object.
        /// </summary>
        private static AudioManager m_Instance;
        protected AudioSource m_MusicSource;
        protected List<AudioSource> m_SfxAudioSourcePool;
        /// <summary>
        /// Clip cache keyed by the exact name string passed in, folder prefix included, e.g.
        /// "ui/soundui_0001".
        /// </summary>
        protected Dictionary<string, AudioClip> m_AudioMap;

        /// <summary>
        /// Music level from 0 to 1, multiplied into the per-call volume in PlayMusic; Awake
        /// overwrites it with the saved value if one exists.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        protected float m_MusicVolume = 1f;

        [Range(0, 1)]
        [SerializeField]
        protected float m_SfxVolume = 1f;

        /// <summary>
        /// Levels from before the last real change, used by SetMusicActive and SetSfxActive to undo
        /// a mute.
        /// </summary>
        protected float m_PreviousMusicVolume = 1f;
        protected float m_PreviousSfxVolume = 1f;

        /// <summary>
        /// Sound events that callers can request without knowing resource paths; each one is
        /// resolved through eventMap.
        /// </summary>
        public enum EventType
        {
            GotGold,
            SwappedTeamPosition,
            PickupIcon,
            TagItem,
            ItemLock,
            ItemUnlock,
            DropIcon,
            ClickMap,
            ClickGeneric,
            ClickBack,
            ClickClaimReward,
            LevelUp,
            CountUpLoop,
            CountUpFinished,
            UnlockPlayerSkill,
            ChestDropped,
            ChestOpened,
            GameStartPressed,
            ShufflePage,
            WheelClickStart,
            WheelClick,
            WheelClickEnd,
            AbilityTrigger,
            TeamSkillTriggered,
            TeamSkillHeld,
            EnemyKnockdown,
            AttackParticleTrail,
            ClickLock,
            MessageChooseYes,
            ClickUnitLocked,
            ClickUnitUnlocked,
            EquipmentLock,
            EquipmentUnlock,
        };

        /// <summary>
        /// Creates the manager lazily on a new GameObject, registers it with ManagerList and keeps
        /// it across scene loads. AddComponent runs Awake at once, so the returned instance already
        /// has its sources and saved volumes.
        /// </summary>
        public static AudioManager Instance
        {
            get {
                if (m_Instance == null)
                {
                    GameObject gameObject = new GameObject("AudioManager");
                    m_Instance = gameObject.AddComponent<AudioManager>();
                    ManagerList.Instance.AddInToList(gameObject);
                    DontDestroyOnLoad(gameObject);
                }
                return m_Instance;
            }
        }

        public float MusicVolume
        {
            get { return m_MusicVolume; }
            // Ignored until the music source exists. Only a real change is stored, so setting the
            // same level twice keeps m_PreviousMusicVolume intact. The source volume is set to the
            // bare level, so any per-call factor given to PlayMusic is lost after this.
            set {
                if (m_MusicSource != null)
                {
                    if (m_MusicVolume != value)
                    {
                        m_PreviousMusicVolume = m_MusicVolume;
                        m_MusicVolume = value;
                        m_MusicSource.volume = m_MusicVolume;

                        SaveToPlayerPreference();
                    }
                }
            }
        }

        public float SfxVolume
        {
            get { return m_SfxVolume; }
            // Sets every pooled source to the bare level, including ones that are playing. Sources
            // from CreateAudioSource are outside the pool and keep their volume. Each real change
            // is saved at once.
            set {
                if (m_SfxAudioSourcePool != null)
                {
                    if (m_SfxVolume != value)
                    {
                        m_PreviousSfxVolume = m_SfxVolume;
                        m_SfxVolume = value;

                        foreach (AudioSource item in m_SfxAudioSourcePool)
                        {
                            item.volume = m_SfxVolume;
                        }

                        SaveToPlayerPreference();
                    }
                }
            }
        }

        /// <summary>
        /// Resource paths relative to the audio folder. Several events share one clip; e.g.
        /// ClickMap, ClickGeneric and ClickBack all play ui/soundui_0001.
        /// </summary>
        protected Dictionary<EventType, string> eventMap = new Dictionary<EventType, string>()
        {
            {EventType.GotGold, "ui/soundui_0007" },
            {EventType.SwappedTeamPosition, "ui/soundui_0004" },
            {EventType.PickupIcon, "ui/soundui_0002" },
            {EventType.DropIcon, "ui/soundui_0003"},
            {EventType.ClickMap, "ui/soundui_0001"},
            {EventType.ClickGeneric, "ui/soundui_0001"},
            {EventType.ClickBack, "ui/soundui_0001"},
            {EventType.ClickClaimReward, "bgm/soundbgm_0016" },
            {EventType.LevelUp, "bgm/soundbgm_0008" },
            {EventType.CountUpLoop, "ui/soundui_0008" },
            {EventType.CountUpFinished, "ui/soundui_0009" },
            {EventType.UnlockPlayerSkill, "ui/soundui_0006" },
            {EventType.ChestDropped, "game/soundgame_0025"},
            {EventType.ChestOpened, "ui/soundui_0013"},
            {EventType.GameStartPressed, "ui/soundui_0014"},
            {EventType.ShufflePage, "ui/soundui_0004"},
            {EventType.WheelClickStart, "game/soundgame_0001" },
            {EventType.WheelClick, "game/soundgame_0026" },
            {EventType.WheelClickEnd, "game/soundgame_0002" },
            {EventType.AbilityTrigger, "game/soundgame_0004" },
            {EventType.TeamSkillTriggered,  "game/soundgame_0007" },
            {EventType.TeamSkillHeld, "game/soundgame_0006" },
            {EventType.EnemyKnockdown, "game/soundgame_0014" },
            {EventType.AttackParticleTrail, "game/soundgame_0013" },
            {EventType.TagItem, "ui/soundui_0004a" },
            {EventType.ItemLock, "ui/soundui_0002" },
            {EventType.ItemUnlock, "ui/soundui_0003" },
            {EventType.ClickLock, "ui/soundui_0003" },
            {EventType.MessageChooseYes, "ui/soundui_0002" },
            {EventType.ClickUnitLocked, "ui/soundui_0002" },
            {EventType.ClickUnitUnlocked, "ui/soundui_0003" },
            {EventType.EquipmentLock, "ui/soundui_0002" },
            {EventType.EquipmentUnlock, "ui/soundui_0003" },
        };

        /// <summary>
        /// Order matters: the cache and the sources must exist before any setter or play call. The
        /// saved levels only overwrite the fields, not the source volumes, and take effect the next
        /// time something plays.
        /// </summary>
        private void Awake()
        {
            m_AudioMap = new Dictionary<string, AudioClip>();
            SetupAudioSources();
            LoadFromPlayerPreference();
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// Writes both levels to PlayerPrefs; the volume setters already do this on every change.
        /// </summary>
        private void End()
        {
            SaveToPlayerPreference();
        }

        /// <summary>
        /// Resolves the ID to a resource name through ContentManager and loads it asynchronously;
        /// the sound plays inside the load callback, so nothing is returned. IDs of zero or below
        /// and IDs with no name are ignored. A failed load passes a null clip on, which plays
        /// nothing.
        /// </summary>
        public void PlaySound(int soundID, float volume = 1.0f, bool isSinglePlaying = false)
        {
            if (soundID > 0)
            {
                string soundResName = ContentManager.Instance.GetSoundName(soundID);

                if (!string.IsNullOrEmpty(soundResName))
                {
                    ContentResLoadManager.Instance.Load(soundResName, (resource) =>
                        {
                            AudioClip soundRes = (resource != null) ? resource.GetData<AudioClip>(string.Empty) : null;
                            this.PlaySound(soundRes, volume, isSinglePlaying);
                        });
                }
            }
        }

        /// <summary>
        /// Play sound by name.
        /// </summary>
        /// <param name="name">File name</param>
        /// <param name="volume">Volume</param>
        /// <param name="isSinglePlaying">If TRUE, it will not play sound if the sound is already playing.</param>
        /// <returns>AudioSource</returns>
        public AudioSource PlaySound(string name, float volume = 1.0f, bool isSinglePlaying = false)
        {
            AudioSource audioSource = null;

            // With isSinglePlaying, a pooled source that is already playing a clip named like the
            // file part of name is returned untouched instead of starting a second copy.
            if (isSinglePlaying == true)
            {
                audioSource = FindSfxAudioSourceFromPoolByName(name);

                if (audioSource != null)
                {
                    return audioSource;
                }
            }

            // Cache first, then Resources; if the clip cannot be found, audioClip stays null and
            // the call returns null.
            AudioClip audioClip = FindAudioClipByName(name);

            if (audioClip == null)
            {
                audioClip = LoadAudioClipByName(name);
            }

            return PlaySound(audioClip, volume, isSinglePlaying);
        }

        /// <summary>
        /// Play sound clip.
        /// </summary>
        /// <param name="audioClip">Audio clip</param>
        /// <param name="volume">Volume</param>
        /// <param name="isSinglePlaying">Not used here.</param>
        /// <returns>AudioSource</returns>
        protected AudioSource PlaySound(AudioClip audioClip, float volume = 1.0f, bool isSinglePlaying = false)
        {
            AudioSource audioSource = null;

            if (audioClip != null)
            {
                // Gets an idle pooled source or, when all are busy, the first one.
                audioSource = GetFreeSfxAudioSourceFromPool();

                if (audioSource != null)
                {
                    audioSource.clip = audioClip;
                    audioSource.loop = false;
                    // The final level is the product; e.g. volume 0.5 with an effect level of 0.8
                    // plays at 0.4.
                    audioSource.volume = volume * m_SfxVolume;
                    audioSource.Play();
                }
            }

            return audioSource;
        }

        /// <summary>
        /// Stops only the first playing pooled source found for this name; other copies started
        /// without isSinglePlaying keep playing.
        /// </summary>
        public void StopSoundByName(string name)
        {
            if (string.IsNullOrEmpty(name) == false)
            {
                AudioSource audioSource = FindSfxAudioSourceFromPoolByName(name);

                if (audioSource != null)
                {
                    audioSource.Stop();
                }
            }
        }

        /// <summary>
        /// Play music by name.
        /// </summary>
        /// <param name="name">File name</param>
        /// <param name="volume">Volume</param>
        /// <param name="forcePlay">If TRUE, it will play music even if the music is already playing.</param>
        /// <returns>AudioSource</returns>
        public AudioSource PlayMusic(string name, float volume = 1.0f, bool forcePlay = false)
        {
            if (m_MusicSource != null)
            {
                // A clip loaded from Resources is named after its asset file, so only the file
                // part of the path is compared; e.g. bgm/soundbgm_0008 is compared as
                // soundbgm_0008.
                string fileName = Path.GetFileName(name);

                // Restarts only when no clip is set, playback has stopped, a different track is
                // asked for, or forcePlay is set. The same track already playing keeps running at
                // its current volume.
                if ((m_MusicSource.clip == null) || (m_MusicSource.isPlaying == false) || (m_MusicSource.clip.name.Equals(fileName) == false) || (forcePlay == true))
                {
                    AudioClip audioClip = FindAudioClipByName(name);

                    if (audioClip == null)
                    {
                        audioClip = LoadAudioClipByName(name);
                    }

                    // If the new clip cannot be loaded, the current music keeps playing.
                    if (audioClip != null)
                    {
                        m_MusicSource.Stop();
                        m_MusicSource.clip = audioClip;
                        m_MusicSource.loop = true;
                        m_MusicSource.volume = volume * m_MusicVolume;
                        m_MusicSource.Play();
                    }
                }
            }

            // Returns the music source whether or not a new track was started.
            return m_MusicSource;
        }

        public void StopMuisc()
        {
            if (m_MusicSource != null)
            {
                m_MusicSource.Stop();
            }
        }

        /// <summary>
        /// Muting goes through the setter and is saved like any other change. Re-enabling muted
        /// music restores the level saved in m_PreviousMusicVolume; music that is on stays as is.
        /// </summary>
        public void SetMusicActive(bool active)
        {
            if (active == true)
            {
                if (m_MusicVolume == 0.0f)
                {
                    MusicVolume = m_PreviousMusicVolume;
                }
            }
            else
            {
                MusicVolume = 0.0f;
            }
        }

        public float GetMusicVolume()
        {
            return m_MusicVolume;
        }

        /// <summary>
        /// Worked case: at level 0.6, muting stores 0.6 as the previous level and sets 0. Muting
        /// again changes nothing, because the value is equal. Re-enabling restores 0.6 and stores 0
        /// as the previous level.
        /// </summary>
        public void SetSfxActive(bool active)
        {
            if (active == true)
            {
                if (m_SfxVolume == 0.0f)
                {
                    SfxVolume = m_PreviousSfxVolume;
                }
            }
            else
            {
                SfxVolume = 0.0f;
            }
        }

        /// <summary>
        /// Writes the fields directly, bypassing the setters, so loading neither saves again nor
        /// changes the previous levels.
        /// </summary>
        protected void LoadFromPlayerPreference()
        {
            if (PlayerPrefs.HasKey("MusicVolume") == true)
            {
                m_MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
            }

            if (PlayerPrefs.HasKey("SfxVolume") == true)
            {
                m_SfxVolume = PlayerPrefs.GetFloat("SfxVolume");
            }
        }

        protected void SaveToPlayerPreference()
        {
            PlayerPrefs.SetFloat("MusicVolume", m_MusicVolume);
            PlayerPrefs.SetFloat("SfxVolume", m_SfxVolume);
            // Writes to storage at once, so every level change costs a save.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// All sources sit on this one GameObject, each with linear rolloff set from 1 to 500
        /// units.
        /// </summary>
        private void SetupAudioSources()
        {
            // Music source
            m_MusicSource = gameObject.AddComponent<AudioSource>();
            m_MusicSource.rolloffMode = AudioRolloffMode.Linear;
            m_MusicSource.minDistance = 1.0f;
            m_MusicSource.maxDistance = 500.0f;

            // SFX source
            m_SfxAudioSourcePool = new List<AudioSource>(MAX_SFX_AUDIO_SOURCE);

            // Adds MAX_SFX_AUDIO_SOURCE sources; the null check keeps any failed addition out of
            // the pool.
            for (int i = 0; i < MAX_SFX_AUDIO_SOURCE; ++i)
            {
                AudioSource audioSource = gameObject.AddComponent<AudioSource>();

                if (audioSource != null)
                {
                    audioSource.rolloffMode = AudioRolloffMode.Linear;
                    audioSource.minDistance = 1.0f;
                    audioSource.maxDistance = 500.0f;
                    m_SfxAudioSourcePool.Add(audioSource);
                }
            }
        }

        private AudioSource GetFreeSfxAudioSourceFromPool()
        {
            if (m_SfxAudioSourcePool != null)
            {
                foreach (AudioSource item in m_SfxAudioSourcePool)
                {
                    if (item.isPlaying == false)
                    {
                        return item;
                    }
                }

                // Every source is busy, so index 0 is reused and whatever it plays is interrupted.
                return m_SfxAudioSourcePool[0];
            }

            return null;
        }

        private AudioSource FindSfxAudioSourceFromPoolByName(string name)
        {
            string fileName = Path.GetFileName(name);

            if (m_SfxAudioSourcePool != null)
            {
                foreach (AudioSource item in m_SfxAudioSourcePool)
                {
                    // Only playing sources count, so a finished clip still assigned to a source is
                    // not a match.
                    if (item.isPlaying == true && item.clip != null && item.clip.name.Equals(fileName) == true)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts pooled sources playing a clip named like the file part of name; e.g. three
        /// sources playing soundui_0001 give 3 for either "ui/soundui_0001" or "soundui_0001".
        /// </summary>
        public int GetNumberOfPlayingSfxAudioSourcesFromPoolByName(string name)
        {
            int playingCount = 0;
            string fileName = Path.GetFileName(name);

            if (m_SfxAudioSourcePool != null)
            {
                foreach (AudioSource item in m_SfxAudioSourcePool)
                {
                    if (item.isPlaying == true && item.clip != null && item.clip.name.Equals(fileName) == true)
                    {
                        playingCount++;
                    }
                }
            }

            return playingCount;
        }

        /// <summary>
        /// Null or empty names and names not yet loaded return null.
        /// </summary>
        private AudioClip FindAudioClipByName(string name)
        {
            if ((m_AudioMap != null) && (string.IsNullOrEmpty(name) == false) && (m_AudioMap.ContainsKey(name) == true))
            {
                return m_AudioMap[name];
            }

            return null;
        }

        private AudioClip LoadAudioClipByName(string name)
        {
            AudioClip audioClip = FindAudioClipByName(name);

            if (audioClip == null)
            {
                // Loads from AUDIOS_PATH followed directly by name. Only successful loads are
                // cached, so a missing clip is searched for again on every request.
                audioClip = Resources.Load(string.Format("{0}{1}", PathConfig.AUDIOS_PATH, name)) as AudioClip;

                if (audioClip != null)
                {
                    m_AudioMap.Add(name, audioClip);
                }

                return audioClip;
            }

            return audioClip;
        }

        /// <summary>
        /// Looping is set after Play has started. With isSinglePlaying, the source already playing
        /// is returned and its loop flag is overwritten as well. A warning is logged when the clip
        /// cannot be played.
        /// </summary>
        public AudioSource PlaySound(EventType eventType, float volume = 1.0f, bool isSinglePlaying = false, bool isLooped = false)
        {
            string eventResource = null;

            if (eventMap.TryGetValue(eventType, out eventResource))
            {
                AudioSource audioSource = PlaySound(eventResource, volume, isSinglePlaying);
                if (audioSource != null)
                {
                    audioSource.loop = isLooped;
                    return audioSource;
                }
            }
            Debug.LogWarning("[AUDIOMANAGER] Could not playsound: " + eventType.ToString());
            return null; 
        }

        public AudioSource CreateAudioSource(EventType eventType)
        {
            string eventResource = null;

            if (eventMap.TryGetValue(eventType, out eventResource))
            {
                return CreateAudioSource(eventResource);
            }
            Debug.LogWarning("[AUDIOMANAGER] Could not CreateAudioSource: " + eventType.ToString());
            return null;
        }

        /// <summary>
        /// Adds a separate AudioSource outside the pool, with the clip assigned but not played and
        /// the default volume. The effect level and SfxVolume never reach it, and it stays on the
        /// manager until it is passed to DeleteAudioSource.
        /// </summary>
        public AudioSource CreateAudioSource(string name)
        {
            //get AudioClip and create AudioSource for it;
            AudioClip clip = LoadAudioClipByName(name);
            if (clip != null)
            {
                //create audiosource
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.clip = clip;
                return source;
            }
            else
            {
                Debug.LogWarning("Could not create audio source with clip: " + name);
            }
            return null;
        }

        public void DeleteAudioSource(AudioSource source)
        {
            if (source != null)
            {
                // Destroys only the AudioSource component; the manager's GameObject and its other
                // sources stay.
                Destroy(source);
            }
        }
    }
}
