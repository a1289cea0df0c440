/*
 * Stops the sound named in SoundName through the shared AudioManager, then finishes at once; the
 * name is passed through unchanged.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Use Seed AudioManager to Stop the sound.
    /// </summary>
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Stop the sound.")]
    public class SeedStopSound : FsmStateAction
    {
        [RequiredField]
        public FsmString SoundName;

        public SeedStopSound()
        {

        }

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            AudioManager.Instance.StopSoundByName(SoundName.Value);
            Finish();
        }
    }
}
