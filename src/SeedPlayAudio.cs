using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Use Seed AudioManager to Play the Audio Clip.
    /// </summary>
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Play the Audio Clip.")]
    public class SeedPlayAudio : FsmStateAction
    {
        /// <summary>
        /// Set the volume of the audio source to play..
        /// </summary>
        [Tooltip("Set the volume.")]
        [HasFloatSlider(0, 1)]
        public FsmFloat Volume;

        /// <summary>
        /// The audio name of the AudioClip that is going to play.
        /// </summary>
        [Tooltip("The audio name of the AudioClip that is going to play.")]
        public FsmString AudioName;

        /// <summary>
        /// It is a flag to indicate the AudioClip is a music.
        /// </summary>
        [Tooltip("Play as Music.")]
        public FsmBool IsMusic;

        /// <summary>
        /// Event to send when the AudioClip finishes playing.
        /// </summary>
        [Tooltip("Event to send when the AudioClip finishes playing.")]
        public FsmEvent FinishedEvent;

        /// <summary>
        /// Cached AudioSource Component.
        /// </summary>
        protected AudioSource AudioSourceObject;

        public SeedPlayAudio()
        {

        }

        public override void Reset()
        {
            Volume = 1f;
            AudioName = string.Empty;
            IsMusic = false;
            FinishedEvent = null;
        }

        /// <summary>
        /// An empty AudioName plays nothing and leaves AudioSourceObject as it was.
        /// </summary>
        public override void OnEnter()
        {
            if (!string.IsNullOrEmpty(AudioName.Value))
            {
                if (IsMusic.Value)
                {
                    // IsMusic routes the clip through the music channel rather than the sound
                    // channel.
                    AudioSourceObject = AudioManager.Instance.PlayMusic(AudioName.Value, Volume.Value, false);
                }
                else
                {
                    AudioSourceObject = AudioManager.Instance.PlaySound(AudioName.Value, Volume.Value, false);
                }
            }

            // With a FinishedEvent to send, the action stays until the clip has stopped (OnUpdate).
            if (null == FinishedEvent)
            {
                Finish();
            }
        }

        /// <summary>
        /// A null source finishes without sending FinishedEvent. A stopped source sends the event
        /// and then finishes.
        /// </summary>
        public override void OnUpdate()
        {
            if (null == AudioSourceObject)
            {
                Finish();
            }
            else if (!AudioSourceObject.isPlaying)
            {
                Fsm.Event(FinishedEvent);
                Finish();
            }
        }
    }
}
