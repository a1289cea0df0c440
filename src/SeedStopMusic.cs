/*
 * Asks the shared AudioManager to stop the current music and finishes in the same frame, without
 * waiting on the audio.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Use Seed AudioManager to Stop the music.
    /// </summary>
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Stop the music.")]
    public class SeedStopMusic : FsmStateAction
    {
        public SeedStopMusic()
        {

        }

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            AudioManager.Instance.StopMuisc();
            Finish();
        }
    }
}
