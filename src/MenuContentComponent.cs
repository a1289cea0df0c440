/*
 * Binds two UI toggles to the music and sound-effect settings held by AudioManager and keeps each
 * toggle's caption in step with it. Start reads the current volumes to set each toggle. Every
 * later change flows from the toggle's onValueChanged to AudioManager and then to the localized
 * on/off caption. A toggle left unassigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MenuContentComponent : MonoBehaviour
    {
        #region Action switch 
        [SerializeField] public Toggle MusicSwitch;
        [SerializeField] public Toggle SfxSwitch;
        [SerializeField] public Text MusicSwitchText;
        [SerializeField] public Text SfxSwitchText;
        #endregion
        
        // Use this for initialization
        public void Start()
        {
            SetupMusicSwitch();
            SetupSfxSwitch();
        }

        protected void SetupMusicSwitch()
        {
            if (MusicSwitch != null)
            {
                // The listener is added before isOn is set. If the state derived from the volume
                // differs from the toggle's current state, Unity fires onValueChanged, and the
                // handler pushes that same state back to AudioManager.
                MusicSwitch.onValueChanged.AddListener(OnMusicButtonClicked);
                // Any volume above zero counts as on; exactly 0 shows the switch off.
                MusicSwitch.isOn = AudioManager.Instance.MusicVolume > 0f;
                UpdateMusicText();
            }
        }

        protected void SetupSfxSwitch()
        {
            if (SfxSwitch != null)
            {
                SfxSwitch.onValueChanged.AddListener(OnSfxButtonClicked);
                SfxSwitch.isOn = AudioManager.Instance.SfxVolume > 0f;
                UpdateSfxText();
            }
        }

        #region Action event 
        public void OnMusicButtonClicked(bool isClicked)
        {
            // The bool argument is ignored and the toggle's own isOn is read instead, so the
            // handler gives the same result when invoked by hand.
            if (MusicSwitch != null)
            {
                AudioManager.Instance.SetMusicActive(MusicSwitch.isOn);
                UpdateMusicText();
            }
        }
        
        public void OnSfxButtonClicked(bool isClicked)
        {
            if (SfxSwitch != null)
            {
                AudioManager.Instance.SetSfxActive(SfxSwitch.isOn);
                UpdateSfxText();
            }
        }
        #endregion

        protected void UpdateMusicText()
        {
            if (MusicSwitchText != null)
            {
                // This reads MusicSwitch.isOn; both callers check MusicSwitch before reaching
                // here.
                MusicSwitchText.text = MusicSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_musicon_text") : SSLocalization.Instance.GetString("id_settingpage_musicoff_text");
            }
        }

        protected void UpdateSfxText()
        {
            if (SfxSwitchText != null)
            {
                SfxSwitchText.text = SfxSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_sfxon_text") : SSLocalization.Instance.GetString("id_settingpage_sfxoff_text");
            }
        }
                
    }

}
